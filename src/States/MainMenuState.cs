/*
 * Drives the main menu as a game state. Enter builds a new menu, During updates it each frame and
 * stays until the menu asks to start a level, and Exit registers the controls background texture
 * on the way out. When Game.SKIPMENU is set, During passes straight through and Draw skips the
 * menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Kapow;
using Kapow.Editor;

namespace Soldier.States
{
    public class MainMenuState : State
    {
        private Menu gameMenu;

        public override StateAction Enter(GameTime gameTime)
        {
            // A new Menu is made on every entry, so no menu state carries over from an earlier
            // visit.
            gameMenu = new Menu();

            return StateAction.Continue;
        }

        public override StateAction During(GameTime gameTime)
        {
            if (Game.SKIPMENU)
            {
                // Returns before the menu is updated or read.
                return StateAction.Continue;
            }

            // The whole elapsed time in milliseconds, so a frame of 1.02 s reads as 1020.
            gameMenu.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds);
            if (gameMenu.StartLevel)
            {
                return StateAction.Continue;
            }

            
            return StateAction.Stay;
        }

        public override StateAction Exit(GameTime gameTime)
        {
            // Registered under the key controls, which is the name later lookups must use.
            AssetManager.Instance.AddTexture(@"Content/Art/Menu Art/controls_bg", "controls");
            return StateAction.Continue;
        }

        public override void Draw(SpriteBatch batch, Stage stage)
        {
            if (!Game.SKIPMENU)
                gameMenu.Draw(batch);
        }
    }
}
