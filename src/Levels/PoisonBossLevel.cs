/*
 * Runs a boss fight where poison gas bands open across the arena as the boss moves between
 * locations, and any band the player stands in deals periodic damage. Load places the boss, its
 * drop shadow and four gas bands, each paired with a damage rectangle of the same bounds. While
 * play is live, Update works out how many bands are active from the boss's _nextLocation and
 * applies damage under one shared 2500 timer. It also feeds the player position to the boss and
 * places the boss shadow on the surface beneath it. The level is won when boss health reaches
 * zero, and Reload resets the boss, the gas and the attack gate.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using Soldier.Bosses;

namespace Soldier.Levels
{
    class PoisonBossLevel : GameLevel
    {
        PoisonBoss boss;
        LevelGas[] gasBands;
        Rectangle[] damageZones;
        Timer _damageTimer;
        Timer _immune;
        /// <summary>
        /// Holds the boss's _nextLocation as of the previous update, so that a change can be
        /// detected and the damage timer restarted.
        /// </summary>
        int lastLocation;

        public PoisonBossLevel()
        {
            medalLocked = false;
        }

        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            // Set before base.Load so it is already in place while the base class loads the level.
            Game.NOVARIATION = true;

            base.Load(tempData);

            boss = new PoisonBoss(_physicsManager);
            boss.Position = new Microsoft.Xna.Framework.Vector2(561, 508);
            boss.OrigPosition = new Microsoft.Xna.Framework.Vector2(600, 520);
            // The boss goes to the front of the last layer's draw list and its shadow onto the
            // layer below, both indexed before any new layer is added.
            gameCam.Layers[gameCam.Layers.Count - 1].DrawList.Insert(0, boss);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(boss.DropShadow);
            gameCam.Layers.Add(new CameraLayer("", Vector2.One, true));

            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "boss_gen");
            _levelMusic.Pause();
            
            _projectileManager.AddEmittersToCam(gameCam);

            // This layer is added last, so each Count - 1 below resolves to it and all four gas
            // bands are drawn in this fog layer.
            gameCam.Layers.Add(new CameraLayer("fogBackLayer", new Vector2(1, 1), false));
            gameCam.Layers[gameCam.Layers.Count - 1].TheBlendState = BlendState.AlphaBlend;

            gasBands = new LevelGas[4];
            damageZones = new Rectangle[4];

            gasBands[0] = new LevelGas(2, "gas", new Rectangle(-290, 500, 1600, 50), new Vector2(-200, 400), 50, new Sprite(), new RangedFloat(30000, 60000), new RangedVector2(new Vector2(-15, 0), new Vector2(15, 0)), new RangedVector2(Vector2.Zero, Vector2.Zero), new RangedInt(0, 0), new RangedInt(0, 0), new RangedFloat(1, 1), new RangedFloat(1, 1), new RangedFloat(0, 0), 0);
            gameCam.Layers[gameCam.Layers.Count - 1].Add(gasBands[0]);
            // Same bounds as the band's gas area; Update uses it for the player hit test.
            damageZones[0] = new Rectangle(-290, 500, 1600, 50);
            
            gasBands[1] = new LevelGas(2, "gas", new Rectangle(-500, 200, 750, 50), new Vector2(-200, 400), 20, new Sprite(), new RangedFloat(30000, 60000), new RangedVector2(new Vector2(-15, 0), new Vector2(15, 0)), new RangedVector2(Vector2.Zero, Vector2.Zero), new RangedInt(0, 0), new RangedInt(0, 0), new RangedFloat(1, 1), new RangedFloat(1, 1), new RangedFloat(0, 0), 0);
            gameCam.Layers[gameCam.Layers.Count - 1].Add(gasBands[1]);
            damageZones[1] = new Rectangle(-500, 200, 750, 50);
            
            gasBands[2] = new LevelGas(2, "gas", new Rectangle(800, -60, 700, 50), new Vector2(-200, 400), 20, new Sprite(), new RangedFloat(30000, 60000), new RangedVector2(new Vector2(-15, 0), new Vector2(15, 0)), new RangedVector2(Vector2.Zero, Vector2.Zero), new RangedInt(0, 0), new RangedInt(0, 0), new RangedFloat(1, 1), new RangedFloat(1, 1), new RangedFloat(0, 0), 0);
            gameCam.Layers[gameCam.Layers.Count - 1].Add(gasBands[2]);
            damageZones[2] = new Rectangle(800, -60, 700, 50);
            
            gasBands[3] = new LevelGas(2, "gas", new Rectangle(0, -200, 700, 50), new Vector2(-200, 400), 20, new Sprite(), new RangedFloat(30000, 60000), new RangedVector2(new Vector2(-15, 0), new Vector2(15, 0)), new RangedVector2(Vector2.Zero, Vector2.Zero), new RangedInt(0, 0), new RangedInt(0, 0), new RangedFloat(1, 1), new RangedFloat(1, 1), new RangedFloat(0, 0), 0);
            gameCam.Layers[gameCam.Layers.Count - 1].Add(gasBands[3]);
            damageZones[3] = new Rectangle(0, -200, 700, 50);
            
            // One timer gates all bands: after a hit, another hit can only come once the timer has
            // expired again.
            _damageTimer = new Timer("", 2500f, false);
            _damageTimer.Start();

            // Seeds the change check so the first Update does not treat the starting location as a
            // move.
            lastLocation = boss._nextLocation;
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontL", "HUDFontL");
        }

        protected override void LoadEnemies(List<Rectangle> _list)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/archer_red", "archer");
            AssetManager.Instance.AddTexture("Content/Art/People/grunt_red", "grunt_sheet1");
            base.LoadEnemies(_list);
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), "Health: " + boss.Health, new Vector2(1000, 50), Color.White);
            _sb.End();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Nothing in the fight advances while paused, after game over, on the medal screen or
            // while the guide is shown.
            if (!_paused && !_gameOver && !_showingMedal && !Game.GUIDEVIS)
            {
                // Restarting the timer on each boss move gives the player a full timer period
                // before the bands can hurt again.
                if (lastLocation != boss._nextLocation)
                {
                    _damageTimer.Start();
                }
                // A negative _nextLocation freezes the timer, and the loop below then runs no
                // bands at all.
                if (boss._nextLocation >= 0)
                {
                    _damageTimer.Update(gameTime.ElapsedGameTime.Milliseconds);
                }
                int i;
                // Active bands = _nextLocation + 1, capped at 4. For example, _nextLocation 1 runs
                // bands 0 and 1, and -1 runs none.
                for (i = 0; i < 4 && i < boss._nextLocation + 1; i++)
                {
                    gasBands[i].Update(gameTime.ElapsedGameTime.Milliseconds / 500f);
                    // The bounds are strict, so a player exactly on an edge is outside. No damage
                    // is dealt while the boss's Immune timer runs.
                    if (PlayerOne.Position.X > damageZones[i].Left && PlayerOne.Position.X < damageZones[i].Right &&
                        PlayerOne.Position.Y > damageZones[i].Top && PlayerOne.Position.Y < damageZones[i].Bottom &&
                        _damageTimer.Expired && !boss.Immune.Running)
                    {
                        // Restarting the timer here also stops a second overlapping band from
                        // hitting in the same frame.
                        _damageTimer.Start();
                        PlayerOne.SpikeDamage();
                    }
                }
                // Once the player is above Y 600 the boss may attack; only Reload turns this back
                // off.
                if (PlayerOne.Position.Y < 600 && !boss.CanAttack)
                    boss.CanAttack = true;
                _objectiveLoc = boss.Position;
                // The boss updates before PlayerPosition is set, so it acts on the player position
                // from the previous frame.
                boss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                boss.PlayerPosition = PlayerOne.Position;
                _doBossShadow();

                if (boss.Health <= 0)
                {
                    _levelWin = true;
                }
                lastLocation = boss._nextLocation;
            }
        }

        void _doBossShadow()
        {
            // The shadow starts fully transparent and becomes opaque only if some surface below
            // the boss qualifies; the nearest such surface wins.
            float dist = float.PositiveInfinity;
            boss.DropShadow.Tint = new Color(
                (int)boss.DropShadow.Tint.R,
                (int)boss.DropShadow.Tint.G,
                (int)boss.DropShadow.Tint.B,
                0);
            foreach (Rectangle r in _surfaces)
            {
                // The horizontal test uses the rectangle shifted left by half its width, with a 15
                // margin. For Left 100 and Width 200, the boss X must lie between 15 and 185. The
                // boss must also be more than 15 above the surface top.
                if (boss.Position.X > r.Left - r.Width / 2 + 15 && boss.Position.X < r.Right - r.Width / 2 - 15 &&
                    boss.Position.Y < r.Top - 15 &&
                    r.Top - boss.Position.Y < dist)
                {
                    dist = r.Top - boss.Position.Y;
                    if (boss.FacingRight)
                    {
                        boss.DropShadow.Position = new Vector2(boss.Position.X, r.Top - 13);
                    }
                    else
                    {
                        boss.DropShadow.Position = new Vector2(boss.Position.X, r.Top - 13);
                    }
                    // The shadow shrinks with height: with the surface top 200 below the boss,
                    // scale is 1 - 200/1000 = 0.8.
                    boss.DropShadow.Scale = Vector2.One * (1 - (dist / 1000));
                    boss.DropShadow.Tint = new Color(
                        (int)boss.DropShadow.Tint.R,
                        (int)boss.DropShadow.Tint.G,
                        (int)boss.DropShadow.Tint.B,
                        255);
                }
            }
        }

        public override void Reload()
        {
            base.Reload();

            boss.Reset();
            for (int i = 0; i < 4; i++)
            {
                gasBands[i].MyReset();
            }
            
            // After a reload the boss must again wait for the player to pass above Y 600 before it
            // attacks.
            boss.CanAttack = false;
            medalLocked = false;
        }
    }
}
