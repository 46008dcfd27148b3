/*
 * Runs a boss fight level. Load places the boss at a fixed point, inserts it into the last camera
 * layer and its drop shadow into the layer before, then adds a new top layer. Each unpaused frame,
 * Update lets the boss attack once the player rises above Y 600, refills the player's health when
 * the boss asks, feeds the boss the player's position and places the shadow. It sets the win flag
 * when the boss's health reaches 0. Reload resets the boss and its attack flag.
 */
using System.Collections.Generic;

using Kapow.Editor;
using Kapow;
using Kapow.Kapow2D;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Soldier.Bosses;
using Soldier.Enemies;

namespace Soldier.Levels
{
    class FireBossLevel : GameLevel
    {
        private FireBoss boss;

        public FireBossLevel()
        {
            medalLocked = false;
        }

        public override void Load(EditorLevelData tempData)
        {
            Game.NOVARIATION = true;
            base.Load(tempData);

            boss = new FireBoss(_physicsManager);
            boss.Position = new Vector2(600, 520);
            boss.OrigPosition = new Vector2(600, 520);

            // The layer indices are taken before the new layer is added at the end, so the boss
            // and shadow end up below that new layer.
            gameCam.Layers[gameCam.Layers.Count - 1].DrawList.Insert(0, boss);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(boss.DropShadow);

            this.gameCam.Layers.Add(new CameraLayer("", Vector2.One,true));

            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "boss_gen");
            _levelMusic.Pause();

            _projectileManager.AddEmittersToCam(gameCam);

            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontL", "HUDFontL");
        }

        protected override void LoadEnemies(List<Rectangle> _list)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/archer_orange", "archer");
            AssetManager.Instance.AddTexture("Content/Art/People/grunt_orange", "grunt_sheet1");

            base.LoadEnemies(_list);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (!_paused && !_gameOver && !_showingMedal && !Game.GUIDEVIS)
            {
                // The attack flag latches: once set, only Reload clears it.
                if (PlayerOne.Position.Y < 600 && !boss.CanAttack)
                {
                    this.boss.CanAttack = true;
                }

                _objectiveLoc = boss.Position;

                if (boss.GiveHealth)
                {
                    PlayerOne.Health = 3;
                }

                // The boss updates with the previous frame's player position, since PlayerPosition
                // is assigned after its update.
                boss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                boss.PlayerPosition = this.PlayerOne.Position;
                _doBossShadow();

                if (boss.Health <= 0)
                {
                    this._levelWin = true;
                }
            }
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);

            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), "Health: " + boss.Health, new Vector2(1000, 50), Color.White);
            _sb.End();
        }

        /// <summary>
        /// The shadow is hidden first and shown only if a surface lies below the boss, with the
        /// nearest surface top winning.
        /// </summary>
        private void _doBossShadow()
        {
            float distance = float.PositiveInfinity;

            boss.DropShadow.Tint = new Color((int)boss.DropShadow.Tint.R, (int)boss.DropShadow.Tint.G, (int)boss.DropShadow.Tint.B, 0);

            foreach (Rectangle r in _surfaces)
            {
                // The X test is shifted left by half the surface width. For example, a surface at
                // left 0 and width 400 accepts -185 < X < 185. The top must also be more than 15
                // below the boss.
                if (boss.Position.X > r.Left-r.Width/2+15 && boss.Position.X < r.Right-r.Width/2-15 && //If the boss is within the surface X
                    boss.Position.Y < r.Top - 15 && (r.Top - boss.Position.Y) < distance)//Y of surface
                {
                    distance = r.Top - boss.Position.Y;

                    if (boss.FacingRight)
                    {
                        boss.DropShadow.Position = new Vector2(boss.Position.X, r.Top - 13);
                    }
                    else
                    {
                        boss.DropShadow.Position = new Vector2(boss.Position.X, r.Top - 13);
                    }

                    // The shadow shrinks with the drop height. For example, a distance of 200
                    // gives a scale of 0.8, and 1000 gives 0.
                    boss.DropShadow.Scale = Vector2.One * (1 - (distance / 1000));

                    boss.DropShadow.Tint = new Color((int)boss.DropShadow.Tint.R, (int)boss.DropShadow.Tint.G, (int)boss.DropShadow.Tint.B, 255);
                }
            }
        }

        public override void Reload()
        {
            base.Reload();

            this.boss.Reset();
            boss.CanAttack = false;
            medalLocked = false; 
        }
    }
}
