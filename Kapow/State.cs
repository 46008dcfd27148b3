using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow
{
    /// <summary>
    /// One step of the game's flow (for example the main menu or gameplay), run by a Stage.
    /// </summary>
    public abstract class State
    {
        protected State()
        {
        }

        /// <summary>
        /// Called when the Stage moves to this state.
        /// </summary>
        public abstract StateAction Enter(GameTime gameTime);

        /// <summary>
        /// Called every tick while the state runs.
        /// </summary>
        public abstract StateAction During(GameTime gameTime);

        /// <summary>
        /// Called when During returns Continue.
        /// </summary>
        public abstract StateAction Exit(GameTime gameTime);

        /// <summary>
        /// Draws the state. The batch arrives not begun; the state calls Begin and End itself.
        /// </summary>
        public abstract void Draw(SpriteBatch batch, Stage stage);
    }
}
