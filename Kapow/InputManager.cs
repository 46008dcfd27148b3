using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Kapow
{
    /// <summary>
    /// State of a named action in the current frame. A press reads Pressed on its first frame,
    /// Held once on its second frame and Down from then on until the button is let go; Up means
    /// not pressed (also for names with no binding).
    /// Tapped is a fresh tap, the first frame of a press, so it has Pressed's value: level select
    /// moves its cursor and picks a level with it, once per press, and the A press that opened
    /// level select (already Held or Down there) does not pick a level by itself.
    /// PRESSED is an older spelling of Pressed.
    /// </summary>
    public enum eKeyState
    {
        Up,
        Pressed,
        Held,
        Down,
        Tapped = Pressed,
        PRESSED = Pressed
    }

    /// <summary>
    /// Named game-pad actions for the four players. KapowGame updates it once per frame; the game
    /// binds names to buttons and asks for a name's state.
    /// </summary>
    public class InputManager
    {
        private static Buttons[] _allButtons = (Buttons[])Enum.GetValues(typeof(Buttons));

        private Dictionary<string, Buttons>[] _bindings = new Dictionary<string, Buttons>[4];
        // How many frames in a row each button has been down, per player.
        private Dictionary<Buttons, int>[] _downFrames = new Dictionary<Buttons, int>[4];
        private GamePadState[] _padStates = new GamePadState[4];

        internal InputManager()
        {
            for (int i = 0; i < 4; i++)
            {
                _bindings[i] = new Dictionary<string, Buttons>();
                _downFrames[i] = new Dictionary<Buttons, int>();
                foreach (Buttons button in _allButtons)
                {
                    _downFrames[i][button] = 0;
                }
            }
        }

        public static InputManager Instance { get; } = new InputManager();

        /// <summary>
        /// Binds a name to a button for one player, replacing that name's earlier binding. Several
        /// names may share one button.
        /// </summary>
        public void AssignGamePadButton(string name, Buttons button, PlayerIndex player)
        {
            _bindings[(int)player][name] = button;
        }

        /// <summary>
        /// State of the named action's button for this frame; Up for an unbound name.
        /// </summary>
        public eKeyState CheckButtonState(string name, PlayerIndex player)
        {
            Buttons button;
            if (!_bindings[(int)player].TryGetValue(name, out button))
            {
                return eKeyState.Up;
            }

            int frames = _downFrames[(int)player][button];
            if (frames == 0)
            {
                return eKeyState.Up;
            }
            if (frames == 1)
            {
                return eKeyState.Pressed;
            }
            if (frames == 2)
            {
                return eKeyState.Held;
            }
            return eKeyState.Down;
        }

        /// <summary>
        /// The raw left stick of the player's pad; +Y is up.
        /// </summary>
        public Vector2 CheckLeftStick(PlayerIndex player)
        {
            return _padStates[(int)player].ThumbSticks.Left;
        }

        /// <summary>
        /// Reads all four pads for this frame.
        /// </summary>
        internal void Update()
        {
            for (int i = 0; i < 4; i++)
            {
                Update((PlayerIndex)i, GamePad.GetState((PlayerIndex)i));
            }
        }

        /// <summary>
        /// Takes one player's pad state for this frame.
        /// </summary>
        internal void Update(PlayerIndex player, GamePadState state)
        {
            int index = (int)player;
            _padStates[index] = state;
            foreach (Buttons button in _allButtons)
            {
                if (state.IsButtonDown(button))
                {
                    // Counting stops at 3: every frame after the second reads Down.
                    _downFrames[index][button] = Math.Min(_downFrames[index][button] + 1, 3);
                }
                else
                {
                    _downFrames[index][button] = 0;
                }
            }
        }
    }
}
