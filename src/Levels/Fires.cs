/*
 * A level where the player lights every Fire placed in the level data. Standing near an unlit fire
 * while Using sets it alight, and the level is won once none remain unlit. Load builds the fires
 * from editor entities and adds them to the second-to-last camera layer, along with a soldier
 * animation if the soldier is still locked. Update freezes gameplay while the unlock image or
 * medal shows. Pressing Use near the soldier unlocks it and shows the image until Jump is pressed.
 * The projectile or aerial flags lock the medal, and Reload relights nothing, clearing fires and
 * the lock.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Kapow;
using Kapow.GameDebugTools;
using Kapow.Editor;
using Kapow.Kapow2D;
using Soldier.Level_Objects;

namespace Soldier.Levels
{
    class Fires : GameLevel
    {
        /// <summary>
        /// Filled only by Load; FiresRemaining and Update both walk it in insertion order.
        /// </summary>
        List<Fire> _theFires = new List<Fire>();
        Animation _soldier;
        protected Sprite _unlock;
        bool _showUnlock = false;

        /// <summary>
        /// Counts fires whose OnFire is false, that is, fires still to light; with no fires the
        /// count is 0, so Update wins at once.
        /// </summary>
        int FiresRemaining
        {
            get
            {
                int remain = 0;
                foreach(Fire f in _theFires)
                {
                    if (f.OnFire == false)
                    {
                        remain++;
                    }
                }

                return remain;
            }
        }
        public Fires()
        {
            // The music is started and then paused straight away; Load pauses it again after
            // base.Load.
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song1");
            _levelMusic.Pause();
            medalLocked = false;
            // Clears the two flags that Update reads to lock the medal.
            Game.checkProjectile = false;
            Game.checkSoldierAerial = false;
        }

        // Loads in the level file
        public override void Load(EditorLevelData tempData)
        {
            base.Load(tempData);
            Fire tempFire;
            // One generator per load; each fire gets a value from 0 to 99, since Next(100)
            // excludes 100.
            Random randomGen = new Random();

            foreach (EditorEntity entity in entities)
            {
                if (entity.Name.Equals("Fire") == true)
                {
                    tempFire = new Fire(entity.Position, randomGen.Next(100));
                    _theFires.Add(tempFire);
                    // Count - 2 is the layer just below the top one, so the camera needs at least
                    // two layers.
                    gameCam.Layers[gameCam.Layers.Count - 2].Add(tempFire);
                    DebugSystem.Instance.DebugCommandUI.Echo("Added Fire: " + tempFire.Position.ToString());
                }
            }
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");
            _levelMusic.Pause();

            _soldier = new Animation();
            _soldier.TheTexture = AssetManager.Instance.GetTexture("soldier_player");
            _soldier.addFrame(new Rectangle(150, 250, 150, 125));
            _soldier.addFrame(new Rectangle(300, 250, 150, 125));
            _soldier.addFrame(new Rectangle(450, 250, 150, 125));
            _soldier.addFrame(new Rectangle(600, 250, 150, 125));
            _soldier.addFrame(new Rectangle(750, 250, 150, 125));
            _soldier.Loop = true;
            _soldier.Speed = 1000;
            _soldier.Center();
            // A fixed world position; Update builds its 100-unit-square proximity box around it.
            _soldier.Position = new Vector2(5300, -1343);
            // The soldier is only added to the scene while it is still locked.
            if (Game.SOLDIER == false)
            {
                gameCam.Layers[gameCam.Layers.Count - 2].Add(_soldier);
            }

            AssetManager.Instance.AddTexture("Content/Art/Mission Medal/commando_unlock", "commando_unlock");
            _unlock = new Sprite("commando_unlock");
        }

        // Updates the fires
        public override void Update(GameTime gameTime)
        {
            // Runs every frame, even while the gameplay block below is frozen.
            UpdateShowMedal();

            if (Game.checkProjectile || Game.checkSoldierAerial)
            {
                medalLocked = true;
            }

            // While the unlock image or medal shows, base.Update, the fires and the soldier all
            // stand still.
            if (_showUnlock == false && _showingMedal == false)
            {
                base.Update(gameTime);
                _soldier.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds);
                // Cleared each frame, then set to the position of the first unlit fire in list
                // order; the X == 0 test treats the cleared value as not found yet.
                _objectiveLoc = Vector2.Zero;

                foreach (Fire f in _theFires)
                {
                    if (f.OnFire == false && _objectiveLoc.X == 0)
                    {
                        _objectiveLoc = f.Position;
                    }

                    f.Update(gameTime.ElapsedGameTime.Milliseconds);
                    if (f.PlayerNear(PlayerOne.Position))
                    {
                        _prompt.Position = new Vector2(f.Position.X, f.Position.Y - 50);
                        _prompt.Tint = Color.White;

                        // Reads PlayerOne.Using rather than a button press, so the ignite sound
                        // plays at the fire on every frame that Using is true while near it.
                        if (PlayerOne.Using == true)
                        {
                            f.OnFire = true;
                            AudioManager.Instance.PlaySound("WeaponSounds", "fireball_crate_ignite", new Vector3(f.Position.X, f.Position.Y, 0));
                        }
                    }
                }

                // Checked after the loop, so a fire lit this frame can win the level in the same
                // frame.
                if (FiresRemaining <= 0)
                {
                    _levelWin = true;
                }

                if (Game.SOLDIER == false)
                {
                    // A square 100 wide and 100 tall with open edges, centred on the soldier.
                    if (PlayerOne.Position.X > _soldier.Position.X - 50 && PlayerOne.Position.X < _soldier.Position.X + 50 && PlayerOne.Position.Y > _soldier.Position.Y - 50 && PlayerOne.Position.Y < _soldier.Position.Y + 50)
                    {
                        _prompt.Tint = Color.White;
                        _prompt.Position = new Vector2(_soldier.Position.X, _soldier.Position.Y - 50);
                        if (InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.PRESSED)
                        {
                            Game.SOLDIER = true;
                            _showUnlock = true;
                        }
                    }
                }
            }
            // Sits outside the gameplay block so it still runs while the image shows; pressing
            // Jump dismisses it and resumes play.
            if (_showUnlock == true)
            {
                if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.PRESSED)
                {
                    _showUnlock = false;
                }
            }
        }

        // Draws the level
        public override void Draw(SpriteBatch _sb)
        {
            // base.Draw runs first, then a separate Begin/End batch draws the HUD text and unlock
            // image on top in screen coordinates.
            base.Draw(_sb);
            _sb.Begin();

            _sb.DrawString(AssetManager.Instance.GetFont("HUDFont"), "Fires Remaining: " + FiresRemaining, new Vector2(1000, 50), Color.White);

            if (_showUnlock == true)
            {
                _unlock.Draw(_sb, Vector2.Zero);
            }

            _sb.End();
        }

        public override void Reload()
        {
            base.Reload();
            foreach (Fire f in _theFires)
            {
                f.OnFire = false;
            }

            medalLocked = false;

            if (Game.SOLDIER == true)
            {
                // A fully transparent tint hides the unlocked soldier, which stays in its camera
                // layer.
                _soldier.Tint = new Color(0, 0, 0, 0);
            }
        }
    }
}
