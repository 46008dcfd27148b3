using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.GameDebugTools
{
    /// <summary>
    /// Frames-per-second overlay. The settings can be made before the game initializes.
    /// </summary>
    public static class FPSDisplay
    {
        private static int _frames;
        private static int _fps;
        private static double _countedMs;

        public static bool ShowFPS { get; set; }

        /// <summary>
        /// AssetManager key of the font the overlay is written in.
        /// </summary>
        public static string FontName { get; set; }

        /// <summary>
        /// Screen position of the overlay (the name keeps the game's spelling).
        /// </summary>
        public static Vector2 FPSPositon { get; set; }

        /// <summary>
        /// Counts one drawn frame and draws the overlay if it is on and its font is registered.
        /// </summary>
        internal static void Draw(SpriteBatch batch, GameTime gameTime)
        {
            _frames++;
            _countedMs += gameTime.ElapsedGameTime.TotalMilliseconds;
            if (_countedMs >= 1000)
            {
                _fps = _frames;
                _frames = 0;
                _countedMs -= 1000;
            }

            SpriteFont font = AssetManager.Instance.FindFont(FontName);
            if (!ShowFPS || font == null)
            {
                return;
            }
            batch.Begin();
            batch.DrawString(font, "FPS: " + _fps, FPSPositon, Color.White);
            batch.End();
        }
    }
}
