using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow.GameDebugTools;

namespace Kapow
{
    /// <summary>
    /// Base of the game: a 1280x720 window updated at a fixed 60 Hz, which runs the GameStates
    /// stage, reads the pads, updates the audio engine and shows the debug console.
    /// </summary>
    public class KapowGame : Game
    {
        private GraphicsDeviceManager _graphics;
        private SpriteBatch _spriteBatch;

        /// <summary>
        /// Colour the screen is cleared with before the current state draws.
        /// </summary>
        protected Color _clearColor = Color.Black;

        public KapowGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            _graphics.PreferredBackBufferWidth = 1280;
            _graphics.PreferredBackBufferHeight = 720;
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
            GameStates = new Stage();
        }

        /// <summary>
        /// The game's states; the derived game adds them in its constructor.
        /// </summary>
        public static Stage GameStates { get; private set; }

        protected override void Initialize()
        {
            AssetManager.Instance.Initialize(this);
            DebugSystem.Initialize(this);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            _spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void Update(GameTime gameTime)
        {
            // Components (such as a pad stand-in) update first, so input reads this frame's pads.
            base.Update(gameTime);
            InputManager.Instance.Update();
            AudioManager.Instance.Update();
            GameStates.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(_clearColor);
            GameStates.Draw(_spriteBatch);
            DebugSystem.Instance.DebugCommandUI.Draw(_spriteBatch);
            FPSDisplay.Draw(_spriteBatch, gameTime);
            base.Draw(gameTime);
        }
    }
}
