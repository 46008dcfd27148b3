/*
 * Runs the final boss fight, in which the boss starts acting only after the player first moves
 * past X 400. Load places a looping girl animation, a heart pickup, the boss with its drop shadow,
 * and six shadow ghosts at both sides of the arena. Update reads flags raised by the boss: Summon
 * sets up every ghost and shows the heart, and Smashing knocks the player away. Each flag is
 * cleared once it has been handled. Boss health reaching zero wins the level and sets
 * Game.SHOWEND, and Reload resets the boss, the ghosts and the heart.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using Soldier.Enemies;
using Soldier.Bosses;

namespace Soldier.Levels
{
    class SpectreBossLevel : GameLevel
    {
        SpectreBoss _boss;
        List<ShadowGhost> _shadowGhosts;
        Animation _girl, _heart;
        /// <summary>
        /// _heartOut marks the heart as visible and collectable. _firstIn latches once the player
        /// passes X 400 and gates the boss's own update.
        /// </summary>
        bool _heartOut, _firstIn;

        public SpectreBossLevel()
        {
            medalLocked = false;
        }

        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);

            AssetManager.Instance.AddTexture("Content/Art/Bosses/ending_stuff", "end_stuff");

            _girl = new Animation();
            _girl.TheTexture = AssetManager.Instance.GetTexture("end_stuff");
            // Four 150x125 frames lying side by side in one row at Y 500 of the texture.
            _girl.addFrame(new Rectangle(0, 500, 150, 125));
            _girl.addFrame(new Rectangle(150, 500, 150, 125));
            _girl.addFrame(new Rectangle(300, 500, 150, 125));
            _girl.addFrame(new Rectangle(450, 500, 150, 125));
            _girl.Speed = 1000f;
            _girl.Position = new Vector2(735, 160);
            _girl.Center();
            // The girl, the heart and the boss shadow all go onto the second-to-last layer, since
            // no layer is added between them.
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_girl);

            _heart = new Animation();
            _heart.TheTexture = AssetManager.Instance.GetTexture("end_stuff");
            _heart.addFrame(new Rectangle(1080, 316, 29, 24));
            _heart.Center();
            _heart.Position = new Vector2(725, 260);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_heart);

            _boss = new SpectreBoss(_physicsManager);
            _boss.Position = new Vector2(1500, 165);
            _boss.OrigPosition = new Vector2(600, 520);
            gameCam.Layers[gameCam.Layers.Count - 1].DrawList.Insert(0, _boss);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_boss.DropShadow);
            // Added after the boss, so the ghosts below go onto this new last layer.
            gameCam.Layers.Add(new CameraLayer("", Vector2.One, true));

            _projectileManager.AddEmittersToCam(gameCam);
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "boss_final");
            _levelMusic.Pause();

            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontL", "HUDFontL");

            _shadowGhosts = new List<ShadowGhost>();
            // The three ghosts at X -900 take true as their third argument and the three at X 2300
            // take false. Their Y values are 500, 180, -100 and 400, 80, -200.
            _shadowGhosts.Add(new ShadowGhost(new Vector2(-900, 500), "One", true, _physicsManager));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_shadowGhosts[_shadowGhosts.Count - 1]);
            _shadowGhosts.Add(new ShadowGhost(new Vector2(-900, 180), "One", true, _physicsManager));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_shadowGhosts[_shadowGhosts.Count - 1]);
            _shadowGhosts.Add(new ShadowGhost(new Vector2(-900, -100), "One", true, _physicsManager));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_shadowGhosts[_shadowGhosts.Count - 1]);

            _shadowGhosts.Add(new ShadowGhost(new Vector2(2300, 400), "One", false, _physicsManager));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_shadowGhosts[_shadowGhosts.Count - 1]);
            _shadowGhosts.Add(new ShadowGhost(new Vector2(2300, 80), "One", false, _physicsManager));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_shadowGhosts[_shadowGhosts.Count - 1]);
            _shadowGhosts.Add(new ShadowGhost(new Vector2(2300, -200), "One", false, _physicsManager));
            gameCam.Layers[gameCam.Layers.Count - 1].Add(_shadowGhosts[_shadowGhosts.Count - 1]);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
            if (!_paused && !_gameOver && !_showingMedal && !Game.GUIDEVIS)
            {
                // Once set, _firstIn is not cleared in this class, including by Reload.
                if (PlayerOne.Position.X > 400)
                    _firstIn = true;

                _objectiveLoc = _boss.Position;
                if (_firstIn)
                    _boss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                // Player position and hanging state are passed after the boss update, so the boss
                // sees the previous frame's values.
                _boss.PlayerPosition = PlayerOne.Position;
                _boss.PlayerHanging = PlayerOne.Hanging;
                _doBossShadow();

                _girl.Update(gameTime.ElapsedGameTime.Milliseconds);
                _heart.Update(gameTime.ElapsedGameTime.Milliseconds);

                // The heart is shown only while _heartOut is set; otherwise it is tinted fully
                // transparent but stays on its layer.
                if (_heartOut)
                {
                    _heart.Tint = new Color(255, 255, 255, 255);
                    // The pickup box is X 700–750 and Y 220–280, around the heart at (725, 260).
                    // Touching it sets health to 3 and removes the heart until the next summon.
                    if (PlayerOne.Position.X > 700 && PlayerOne.Position.X < 750 &&
                         PlayerOne.Position.Y > 220 && PlayerOne.Position.Y < 280)
                    {
                        PlayerOne.Health = 3;
                        _heartOut = false;
                    }
                }
                else
                {
                    _heart.Tint = new Color(0, 0, 0, 0);
                }

                // A summon is handled only while the boss lives. Clearing Summon makes each summon
                // run Setup once.
                if (_boss.Summon && _boss.Health > 0)
                {
                    _heartOut = true;
                    foreach (ShadowGhost g in _shadowGhosts)
                    {
                        g.Setup();
                    }
                    _boss.Summon = false;
                }

                if (_boss.Health <= 0)
                {
                    _levelWin = true;
                    Game.SHOWEND = true;
                }

                // Ghosts that are not Active are skipped, so Reload's Active = false stops them
                // from updating.
                foreach (ShadowGhost g in _shadowGhosts)
                {
                    if (g.Active)
                        g.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                }

                // Consumes the boss's smash signal once per smash.
                if (_boss.Smashing)
                {
                    PlayerOne.KnockAway();
                    _boss.Smashing = false;
                }
            }
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), "Health: " + _boss.Health, new Vector2(1000, 50), Color.White);
            _sb.End();
        }

        void _doBossShadow()
        {
            float dist = float.PositiveInfinity;
            _boss.DropShadow.Tint = new Color(
                (int)_boss.DropShadow.Tint.R,
                (int)_boss.DropShadow.Tint.G,
                (int)_boss.DropShadow.Tint.B,
                0);
            foreach (Rectangle r in _surfaces)
            {
                if (_boss.Position.X > r.Left - r.Width / 2 + 15 && _boss.Position.X < r.Right - r.Width / 2 - 15 &&
                    _boss.Position.Y < r.Top - 15 &&
                    r.Top - _boss.Position.Y < dist)
                {
                    dist = r.Top - _boss.Position.Y;
                    if (_boss.FacingRight)
                    {
                        _boss.DropShadow.Position = new Vector2(_boss.Position.X, r.Top - 13);
                    }
                    else
                    {
                        _boss.DropShadow.Position = new Vector2(_boss.Position.X, r.Top - 13);
                    }
                    _boss.DropShadow.Scale = Vector2.One * (1 - (dist / 1000));
                    _boss.DropShadow.Tint = new Color(
                        (int)_boss.DropShadow.Tint.R,
                        (int)_boss.DropShadow.Tint.G,
                        (int)_boss.DropShadow.Tint.B,
                        255);
                }
            }
        }

        public override void Reload()
        {
            base.Reload();

            _boss.Reset();
            // Restores the start position used in Load after the boss is reset.
            _boss.Position = new Vector2(1500, 165);
            foreach (ShadowGhost g in _shadowGhosts)
            {
                g.Active = false;
            }
            // Hides the heart again; it reappears with the next summon.
            _heartOut = false;
            medalLocked = false;
        }
    }
}
