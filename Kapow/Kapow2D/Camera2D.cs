using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// The view onto a level: a 1280x720 window whose top-left is Position, and the layers drawn
    /// through it, back to front.
    /// </summary>
    public class Camera2D
    {
        public Camera2D()
        {
            Layers = new List<CameraLayer>();
            WindowWidth = 1280;
            WindowHeight = 720;
        }

        /// <summary>
        /// The layers, back to front.
        /// </summary>
        public List<CameraLayer> Layers { get; private set; }

        /// <summary>
        /// The top-left of the view in world units.
        /// </summary>
        public Vector2 Position { get; private set; }

        /// <summary>
        /// The range Position may take, so the view can cover this rectangle grown by the window
        /// size (FogLevel.cs sizes its fog that way).
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Lets Follow take the view outside Bounds (cutscene shots).
        /// </summary>
        public bool IgnoreBounds { get; set; }

        /// <summary>
        /// How far the target may stray from the view's centre on each axis before Follow moves
        /// the view.
        /// </summary>
        public Vector2 ScrollRegion { get; set; }

        /// <summary>
        /// Kept for the game, which sets it. Follow does not read it: the cutscenes call Follow
        /// once to set up a shot (Intro.cs, OutroNinja.cs Load and Reload) and need the view there
        /// at once, and the game moves the camera no other way.
        /// </summary>
        public Vector2 MoveSpeed { get; set; }

        public float WindowWidth { get; private set; }

        public float WindowHeight { get; private set; }

        /// <summary>
        /// The world rectangle the view shows.
        /// </summary>
        public Rectangle CurrentViewArea
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, (int)WindowWidth, (int)WindowHeight); }
        }

        /// <summary>
        /// Moves the view at once so the target lies within ScrollRegion of its centre, then keeps
        /// Position inside Bounds unless IgnoreBounds is set.
        /// </summary>
        public void Follow(Vector2 target)
        {
            Vector2 centre = Position + new Vector2(WindowWidth / 2f, WindowHeight / 2f);
            Vector2 offset = target - centre;
            Vector2 move = new Vector2(_beyond(offset.X, ScrollRegion.X), _beyond(offset.Y, ScrollRegion.Y));
            Vector2 position = Position + move;

            if (!IgnoreBounds)
            {
                position.X = MathHelper.Clamp(position.X, Bounds.Left, Bounds.Right);
                position.Y = MathHelper.Clamp(position.Y, Bounds.Top, Bounds.Bottom);
            }
            Position = position;
        }

        /// <summary>
        /// The part of offset that lies outside -region..region.
        /// </summary>
        private static float _beyond(float offset, float region)
        {
            if (offset > region)
            {
                return offset - region;
            }
            if (offset < -region)
            {
                return offset + region;
            }
            return 0f;
        }
    }
}
