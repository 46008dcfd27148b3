/*
 * Runs a level that is won by finding four poisoned wells and using each one to disable it. Load
 * creates one poison particle emitter per well. Update keeps the emitters animated, shows the use
 * prompt when the player is near an enabled well, and counts wells down as they are used. The
 * medal locks if any of the four attack-check flags on Game is set during play. The constructor
 * clears those flags, and Reload re-enables every well.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Levels
{
    class WellsLevel : GameLevel
    {
        List<MultiEmitter> _wellPoison = new List<MultiEmitter>();
        /// <summary>
        /// Must match the number of emitters built in Load, because the level is won when it
        /// reaches zero.
        /// </summary>
        int wells = 4;
        public WellsLevel()
        {
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song1");
            _levelMusic.Pause();
            medalLocked = false;
            // Cleared at construction only; Reload leaves these flags as they are.
            Game.checkNinjaAerial = false;
            Game.checkVikingAerial = false;
            Game.checkChargedAttack = false;
            Game.checkMelee = false;
        }

        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);

            AssetManager.Instance.AddTexture("Content/Art/Particle Effects/poison", "poison");
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");

            MultiEmitter poisonTemp = new MultiEmitter(10, "", new Rectangle(0, 0, 100, 10), new Vector2(622, -825), 500, new Sprite("poison"), new RangedFloat(2200f, 2500f), new RangedVector2(new Vector2(0, -50), new Vector2(0, -90)), new RangedVector2(), new RangedInt(255, 255), new RangedInt(0, 0), new RangedFloat(0.7f, 1.3f), new RangedFloat(0.1f, 0.1f), new RangedFloat(-70, 70), -35f);
            poisonTemp.Enabled = true;
            poisonTemp.Scale = Vector2.One;
            _wellPoison.Add(poisonTemp);
            // Each emitter goes to the front of the draw list of the ninth layer from the end,
            // which needs at least nine layers.
            gameCam.Layers[gameCam.Layers.Count - 9].DrawList.Insert(0, poisonTemp);
            
            poisonTemp = new MultiEmitter(10, "", new Rectangle(0, 0, 100, 10), new Vector2(4020, 430), 500, new Sprite("poison"), new RangedFloat(2200f, 2500f), new RangedVector2(new Vector2(0, -50), new Vector2(0, -90)), new RangedVector2(), new RangedInt(255, 255), new RangedInt(0, 0), new RangedFloat(0.7f, 1.3f), new RangedFloat(0.1f, 0.1f), new RangedFloat(-70, 70), -35f);
            poisonTemp.Enabled = true;
            poisonTemp.Scale = Vector2.One;
            _wellPoison.Add(poisonTemp);
            gameCam.Layers[gameCam.Layers.Count - 9].DrawList.Insert(0, poisonTemp);
            
            poisonTemp = new MultiEmitter(10, "", new Rectangle(0, 0, 100, 10), new Vector2(4485, -1015), 500, new Sprite("poison"), new RangedFloat(2200f, 2500f), new RangedVector2(new Vector2(0, -50), new Vector2(0, -90)), new RangedVector2(), new RangedInt(255, 255), new RangedInt(0, 0), new RangedFloat(0.7f, 1.3f), new RangedFloat(0.1f, 0.1f), new RangedFloat(-70, 70), -35f);
            poisonTemp.Enabled = true;
            poisonTemp.Scale = Vector2.One;
            _wellPoison.Add(poisonTemp);
            gameCam.Layers[gameCam.Layers.Count - 9].DrawList.Insert(0, poisonTemp);
            
            poisonTemp = new MultiEmitter(10, "", new Rectangle(0, 0, 100, 10), new Vector2(6710, 140), 500, new Sprite("poison"), new RangedFloat(2200f, 2500f), new RangedVector2(new Vector2(0, -50), new Vector2(0, -90)), new RangedVector2(), new RangedInt(255, 255), new RangedInt(0, 0), new RangedFloat(0.7f, 1.3f), new RangedFloat(0.1f, 0.1f), new RangedFloat(-70, 70), -35f);
            poisonTemp.Enabled = true;
            poisonTemp.Scale = Vector2.One;
            _wellPoison.Add(poisonTemp);
            gameCam.Layers[gameCam.Layers.Count - 9].DrawList.Insert(0, poisonTemp);
        }

        public override void Update(GameTime gameTime)
        {
            // Checked before base.Update, so a flag raised during this frame's base update is seen
            // on the next frame.
            if (Game.checkMelee || Game.checkChargedAttack || Game.checkNinjaAerial || Game.checkVikingAerial)
            {
                medalLocked = true;
            }

            base.Update(gameTime);
            // The first enabled well in list order becomes the objective. X == 0 stands for "not
            // yet set", so once all wells are used the objective stays at Vector2.Zero.
            _objectiveLoc = Vector2.Zero;

            foreach (MultiEmitter m in _wellPoison)
            {
                if (m.Enabled && _objectiveLoc.X == 0)
                {
                    _objectiveLoc = m.Position;
                }

                // Emitters advance in seconds (milliseconds / 1000).
                m.Update(gameTime.ElapsedGameTime.Milliseconds / 1000f);
                // "Near" means inside a 100x100 box centered on the emitter. Disabled wells are
                // skipped, so each well can be counted only once.
                if (PlayerOne.Position.X > m.Position.X - 50 && PlayerOne.Position.X < m.Position.X + 50 &&
                    PlayerOne.Position.Y > m.Position.Y - 50 && PlayerOne.Position.Y < m.Position.Y + 50 && m.Enabled)
                {
                    // The prompt is placed 50 above the well.
                    _prompt.Position = new Vector2(m.Position.X, m.Position.Y - 50);
                    _prompt.Tint = Color.White;
                    if (PlayerOne.Using)
                    {
                        m.Enabled = false;
                        wells--;
                        AudioManager.Instance.PlaySound("WeaponSounds", "well_sparkle", new Vector3(m.Position.X, m.Position.Y, 0));
                    }

                }
            }

            if (wells <= 0)
                _levelWin = true;
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);

            _sb.Begin();
            _sb.DrawString(AssetManager.Instance.GetFont("HUDFont"), "Wells: " + wells.ToString(), new Vector2(950, 50), Color.White);
            _sb.End();
        }

        public override void Reload()
        {
            base.Reload();

            foreach (MultiEmitter m in _wellPoison)
            {
                m.Enabled = true;
            }

            // Back to four, to match the four emitters re-enabled above.
            wells = 4;
            medalLocked = false;
        }
    }
}
