using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// A sprite whose source region steps through a list of frames cut from one texture. Speed is
    /// the time in milliseconds for one pass over all the frames, so each frame lasts
    /// Speed / frame count; a frame added several times is held that many frame-lengths.
    /// </summary>
    public class Animation : Sprite
    {
        private readonly List<Rectangle> _frames = new List<Rectangle>();
        private float _currentFrame;

        /// <summary>
        /// Loops by default: the looping effects (fire balls, crying, running prisoners) never set
        /// Loop, and every animation meant to play once sets it to false.
        /// </summary>
        public Animation()
        {
            Loop = true;
        }

        /// <summary>
        /// Milliseconds for one pass over all the frames.
        /// </summary>
        public float Speed { get; set; }

        /// <summary>
        /// When false the animation stops on its last frame until CurrentFrame is set back.
        /// </summary>
        public bool Loop { get; set; }

        /// <summary>
        /// Frames passed since the start; its whole part is the frame shown. A finished animation
        /// that does not loop holds at the frame count while showing its last frame, so a test
        /// such as "past the last index" (Ghost.cs, SpikeSwitch.cs) holds once it has finished.
        /// Setting 0 rewinds.
        /// </summary>
        public float CurrentFrame
        {
            get { return _currentFrame; }
            set
            {
                _currentFrame = value;
                _showFrame();
            }
        }

        public void addFrame(Rectangle frame)
        {
            _frames.Add(frame);
            _showFrame();
        }

        /// <summary>
        /// Advances by elapsedMs milliseconds. An animation whose Speed was never set (the
        /// single-frame ones) stays where it is.
        /// </summary>
        public void Update(float elapsedMs)
        {
            if (_frames.Count == 0 || Speed <= 0)
            {
                return;
            }

            _currentFrame += elapsedMs * _frames.Count / Speed;
            if (_currentFrame >= _frames.Count)
            {
                _currentFrame = Loop ? _currentFrame % _frames.Count : _frames.Count;
            }
            _showFrame();
        }

        private void _showFrame()
        {
            if (_frames.Count > 0)
            {
                int index = Math.Min((int)_currentFrame, _frames.Count - 1);
                Source = _frames[Math.Max(index, 0)];
            }
        }
    }
}
