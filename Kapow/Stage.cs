using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow
{
    /// <summary>
    /// Runs a list of states in the order they were added, following the StateAction each phase
    /// returns. A tick runs at most one During: after it, the next state's Enter waits for the
    /// next tick.
    /// </summary>
    public class Stage
    {
        enum Phase
        {
            Enter,
            During,
            Exit
        }

        private List<State> _states = new List<State>();
        private int _current;
        private Phase _phase = Phase.Enter;
        private bool _looped;
        // The last state whose Enter ran; it keeps drawing until the next state is entered.
        private State _drawState;

        /// <summary>
        /// When true, the state after the last one is the first one again.
        /// </summary>
        public void SetLooped(bool looped)
        {
            _looped = looped;
        }

        /// <summary>
        /// Appends a state; states run in the order they are added.
        /// </summary>
        public void AddState(State state)
        {
            _states.Add(state);
        }

        /// <summary>
        /// Runs the current state's phases for one tick.
        /// </summary>
        internal void Update(GameTime gameTime)
        {
            bool ranDuring = false;
            while (_current < _states.Count)
            {
                State state = _states[_current];
                StateAction action;
                switch (_phase)
                {
                    case Phase.Enter:
                        if (ranDuring)
                        {
                            return;
                        }
                        _drawState = state;
                        action = state.Enter(gameTime);
                        if (action == StateAction.Stay)
                        {
                            return;
                        }
                        _phase = Phase.During;
                        if (action == StateAction.Pause)
                        {
                            return;
                        }
                        break;

                    case Phase.During:
                        ranDuring = true;
                        action = state.During(gameTime);
                        if (action == StateAction.Stay)
                        {
                            return;
                        }
                        if (action == StateAction.Pause)
                        {
                            _moveToNextState();
                            return;
                        }
                        _phase = Phase.Exit;
                        break;

                    case Phase.Exit:
                        action = state.Exit(gameTime);
                        if (action == StateAction.Stay)
                        {
                            return;
                        }
                        if (action == StateAction.Pause)
                        {
                            _phase = Phase.During;
                            return;
                        }
                        _moveToNextState();
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the state that was entered last, if any.
        /// </summary>
        internal void Draw(SpriteBatch batch)
        {
            if (_drawState != null)
            {
                _drawState.Draw(batch, this);
            }
        }

        private void _moveToNextState()
        {
            _phase = Phase.Enter;
            _current++;
            if (_current >= _states.Count && _looped)
            {
                _current = 0;
            }
        }
    }
}
