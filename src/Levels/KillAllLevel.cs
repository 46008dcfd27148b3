/*
 * Runs a level that is won by clearing every enemy, shows how many enemies remain on the HUD, and
 * tracks when the medal becomes locked. Update refreshes the count from the enemy manager, Draw
 * prints it, and Reload clears the lock and restarts the medal timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Levels
{
    class KillAllLevel : GameLevel
    {
        private int _enemiesRemaining;

        /// <summary>
        /// Used only on level 1: it is advanced by elapsed milliseconds while play is live, and
        /// once it expires the medal is locked.
        /// </summary>
        Timer _medalTimer = new Timer("", 60000, false);

        public KillAllLevel()
            : base()
        {
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");
            // The music track depends on the name of the loaded level file.
            if (Game.LEVELFILE == "castle1")
            {
                _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song5");
            }
            else if (Game.LEVELFILE == "kill_all")
            {
                _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song2");
            }
            _levelMusic.Pause();
            medalLocked = false;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            _enemiesRemaining = _enemyManager.EnemyCount;
            // Winning needs the fade-in to have finished and no enemies left; an empty enemy list
            // counts as zero.
            if (_fadeIn.Expired && _enemiesRemaining <= 0)
            {
                _levelWin = true;
            }

            _objectiveLoc = Vector2.Zero;

            // The first living enemy in list order becomes the objective. X == 0 stands for "not
            // yet set", so with no living enemies the objective stays at Vector2.Zero.
            foreach (Soldier.Enemies.Enemy e in _enemyManager.Enemies)
            {
                if (e.Health > 0 && _objectiveLoc.X == 0)
                {
                    _objectiveLoc = e.Position;
                }
            }

            if (Game.CURRENT_LEVEL == 11)
            {
                // On level 11, dropping to 2 health or less locks the medal for the rest of the
                // attempt; only Reload clears it.
                if (PlayerOne.Health <= 2)
                {
                    medalLocked = true;
                }
            }

            if (Game.CURRENT_LEVEL == 1 && !_medalTimer.Running)
                _medalTimer.Start();
            // The timer does not advance while paused, on the medal screen or after the win, so
            // only active play time counts.
            if(Game.CURRENT_LEVEL == 1 && !_paused && !_showingMedal && !_levelWin)
                _medalTimer.Update(gameTime.ElapsedGameTime.Milliseconds);
            if (_medalTimer.Expired)
                medalLocked = true;
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            // A separate Begin/End after base.Draw puts the counter on top of the level at screen
            // position (950, 50).
            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFont"), "Enemies: " + _enemiesRemaining.ToString(), new Vector2(950, 50), Color.White);
            _sb.End();
        }

        public override void Reload()
        {
            base.Reload();
            medalLocked = false;
            _medalTimer.Start();
        }
    }
}
