/*
 * Level built around one lightning boss added on top of the level loaded from editor data. Load
 * creates the boss at (600, 520), puts it at the front of the last camera layer's draw list and
 * its shadow in the layer below, and only then appends a new camera layer. Each unpaused update
 * arms the boss once the player is above Y 600, passes it the player position, places its drop
 * shadow, and sets the win flag when its health reaches zero. Reload resets the boss and disarms
 * it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Kapow;
using Kapow.Kapow2D;
using Kapow.Editor;

using Soldier.Bosses;
using Soldier.Enemies;

namespace Soldier.Levels
{
    class LightningBossLevel : GameLevel
    {
        LightningBoss boss;

        public LightningBossLevel()
            : base()
        {
            medalLocked = false;
        }

        public override void Load(EditorLevelData tempData)
        {
            // Set before base.Load, so it is already in effect while the level data loads.
            Game.NOVARIATION = true;
            base.Load(tempData);
            boss = new LightningBoss(_physicsManager);
            boss.Position = new Vector2(600, 520);
            boss.OrigPosition = new Vector2(600, 520);
            // Both layer indexes are read before the extra layer is appended below, so the boss
            // lands in what was the top layer.
            gameCam.Layers[gameCam.Layers.Count-1].DrawList.Insert(0, boss);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(boss.DropShadow);

            gameCam.Layers.Add(new CameraLayer("", Vector2.One, true));

            _levelMusic =
                AudioManager.Instance.PlaySound("Music Bank", "boss_gen");
            // The music is started and then paused at once.
            _levelMusic.Pause();
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontL", "HUDFontL");
        }

        protected override void LoadEnemies(List<Rectangle> _list)
        {
            AssetManager.Instance.AddTexture
                ("Content/Art/People/archer_blue", "archer");
            AssetManager.Instance.AddTexture
                ("Content/Art/People/grunt_blue", "grunt_sheet1");

            base.LoadEnemies(_list);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (!_paused && !_gameOver && !_showingMedal && !Game.GUIDEVIS)
            {
                // Once armed, CanAttack stays true until Reload clears it.
                if (PlayerOne.Position.Y < 600 && !boss.CanAttack)
                {
                    boss.CanAttack = true;
                }

                _objectiveLoc = boss.Position;
                if (boss.GiveHealth)
                {
                    // While the boss reports GiveHealth, the player's health is set to 3 on every
                    // update.
                    PlayerOne.Health = 3;
                }
               
                // Elapsed milliseconds are passed as the boss's gameTime. The player position is
                // set after this call, so the boss works with the previous frame's position.
                boss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                boss.PlayerPosition = PlayerOne.Position;
                _doBossShadow();
                if (boss.Health <= 0)
                    _levelWin = true;
            }
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"),
                ("Health: " + boss.Health),
            new Vector2(1000, 50), Color.White);
            _sb.End();
        }

        /// <summary>
        /// Hides the shadow by setting its alpha to 0, then looks for the nearest surface below the
        /// boss that it overlaps horizontally and that lies more than 15 units under it. The shadow
        /// is placed 13 units above that surface's top and made opaque, and its scale shrinks with
        /// the gap: a gap of 200 gives a scale of 0.8. If no surface qualifies, the shadow stays
        /// transparent.
        /// </summary>
        private void _doBossShadow()
        {
            float _closestY = float.PositiveInfinity;
            boss.DropShadow.Tint = new Color((int)boss.DropShadow.Tint.R,
                (int)boss.DropShadow.Tint.G, (int)boss.DropShadow.Tint.B, 0);
            foreach (Rectangle r in _surfaces)
            {
                if (boss.Position.X > r.Left - r.Width / 2 + 15
                    && boss.Position.X < r.Right - r.Width / 2 - 15
                    && boss.Position.Y < r.Top - 15
                    && r.Top - boss.Position.Y < _closestY)
                {
                    _closestY = r.Top - boss.Position.Y;
                    if (boss.FacingRight)
                    {
                        boss.DropShadow.Position =
                            new Vector2(boss.Position.X, r.Top - 13);
                    }
                    else
                    {
                        boss.DropShadow.Position =
                            new Vector2(boss.Position.X, r.Top - 13);
                    }

                    boss.DropShadow.Scale = Vector2.One * (1 - _closestY / 1000);

                    boss.DropShadow.Tint = new Color((int)boss.DropShadow.Tint.R,
                        (int)boss.DropShadow.Tint.G, (int)boss.DropShadow.Tint.B, 255);



                    
                }
            }
        }

        public override void Reload()
        {
            base.Reload();
            boss.Reset();
            boss.CanAttack = false;
            medalLocked = false;
        }
    }
}
