/*
 * Level won once no spike trap has On set. TrapsLeft counts the spikes that are still on, Update
 * points the objective marker at one of them and sets the win flag when the count is zero, and
 * Draw shows the count. If the static Game.checkTrapDamage flag becomes set, the medal is locked.
 * The constructor clears that flag, and Reload clears the medal lock and turns every spike back
 * on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Kapow;
using Kapow.Kapow2D;
using Kapow.Editor;

using Soldier.Enemies;
using Soldier.Traps;

namespace Soldier.Levels
{
    class TrapsLevel : GameLevel
    {
        private int TrapsLeft
        {
            get
            {
                int toReturn = 0;
                foreach (Spikes s in Spikes)
                {
                    if (s.On)
                        toReturn++;
                }
                return toReturn;
            }
        }

        public TrapsLevel()
            : base()
        {
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");
            _levelMusic =
                AudioManager.Instance.PlaySound("Music Bank", "song5");
            _levelMusic.Pause();
            medalLocked = false;
            Game.checkTrapDamage = false;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            _objectiveLoc = Vector2.Zero;
            foreach (Spikes s in Spikes)
            {
                // The location is zeroed just above, so the X == 0 test keeps the first spike
                // found that is still on.
                if (s.On
                    && _objectiveLoc.X == 0)
                {
                    _objectiveLoc = s.Position;
                }
            }


            if(TrapsLeft <= 0)
            {
                _levelWin = true;
            }

            // Only the constructor clears this flag, so once it is set the medal is locked again
            // on each update, even after Reload.
            if (Game.checkTrapDamage)
            {
                medalLocked = true;
            }
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFont"),
                ("Traps Remaining: " + TrapsLeft),
            new Vector2(1000, 50), Color.White);
            _sb.End();
        }

        public override void Reload()
        {
            base.Reload();
            foreach (Spikes s in Spikes)
            {
                s.On = true;
            }
            medalLocked = false;
        }
    }
}
