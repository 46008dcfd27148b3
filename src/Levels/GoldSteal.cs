/*
 * Runs a fog level where gold bags must be carried into a fixed drop area. Load creates a GoldBag
 * for each editor entity named GoldBag and records each start position in the same order the bags
 * join _holdables. Load also places an idle animated figure that the player can use to unlock a
 * global flag. GOLDGOT counts bags in the drop area and steers the objective marker. Update uses
 * that count to set the win flag, handles the unlock prompt and overlay, and locks the medal when
 * melee or projectile is pressed. Reload puts the bags back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kapow.Editor;
using Kapow.Kapow2D;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soldier.Holdables;
using Soldier.Enemies;

namespace Soldier.Levels
{
    class GoldSteal : FogLevel
    {
        private Animation _helbeard;
        protected Sprite _unlock;
        private bool _showUnlock;

        private List<Vector2> _startingLocs;

        public GoldSteal()
        {
            medalLocked = false;
        }

        public override void Load(EditorLevelData tempData)
        {
            base.Load(tempData);

            _startingLocs = new List<Vector2>();

            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");

            GoldBag temp = new GoldBag(_physicsManager);

            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song4");
            _levelMusic.Pause();

            foreach (EditorEntity en in this.entities)
            {
                if (en.Name.Equals("GoldBag"))
                {
                    _startingLocs.Add(en.Position);

                    temp = new GoldBag(this._physicsManager);
                    temp.Position = en.Position;
                    temp.StartPos = en.Position;
                    _holdables.Add(temp);
                    // Each bag is inserted at the front of the third-from-last camera layer's draw
                    // list.
                    this.gameCam.Layers[gameCam.Layers.Count - 3].DrawList.Insert(0, temp);
                }
            }

            _helbeard = new Animation();
            _helbeard.TheTexture = AssetManager.Instance.GetTexture("viking_player");
            _helbeard.addFrame(new Rectangle(150, 250, 150, 125));
            _helbeard.addFrame(new Rectangle(300, 250, 150, 125));
            _helbeard.addFrame(new Rectangle(450, 250, 150, 125));
            _helbeard.addFrame(new Rectangle(600, 250, 150, 125));
            _helbeard.addFrame(new Rectangle(750, 250, 150, 125));
            _helbeard.Loop = true;
            _helbeard.Speed = 1000;
            _helbeard.Center();
            _helbeard.Position = new Vector2(2900f, 1620f);
            // The figure is added only while the unlock flag is still false.
            if (!Game.HELBEARD)
            {
                this.gameCam.Layers[gameCam.Layers.Count - 3].Add(_helbeard);
            }

            AssetManager.Instance.AddTexture("Content/Art/Mission Medal/helbeard_unlock", "helbeard_unlock");
            _unlock = new Sprite("helbeard_unlock");

        }

        /// <summary>
        /// Gets the amount of Gold that the player has. It goes through each of the holdables in the level.
        /// If it's gold it sees if it was in the starting pile, then update the goldGot equal to the amount. If it wasn't
        /// then it sets the objective arrow to there.
        /// </summary>
        private int GOLDGOT
        {
            get
            {
                int goldGot = 0;

                foreach (Holdable holdable in _holdables)
                {
                    if (holdable.InHand)
                    {
                        // A holdable in hand sets the marker to a fixed point. Its nonzero X then
                        // stops the bag branch below from moving the marker.
                        _objectiveLoc = new Vector2(180f, 230f);
                    }

                    if (holdable is GoldBag)
                    {
                        GoldBag gold = (GoldBag)holdable;

                        if(gold._geom.Body.Force.Y > 100f)
                        {
                            System.Console.WriteLine("SUP!");
                        }

                        // A bag counts when it lies inside X -250 to -100 and Y 100 to 300. For
                        // example, a bag at (-200, 150) counts.
                        if (gold.Position.X > -250f && gold.Position.X < -100f && gold.Position.Y > 100f && gold.Position.Y < 300f)
                        {
                            goldGot++;
                        }
                        else if (_objectiveLoc.X == 0)
                        {
                            _objectiveLoc = holdable.Position;
                        }
                    }
                }
                return goldGot;
            }

        }

        public override void Update(GameTime gameTime)
        {
            // The medal check runs even while the unlock overlay or medal is shown, but the base
            // update and gameplay are held back during them.
            UpdateShowMedal();

            if (!_showUnlock && !_showingMedal)
            {
                base.Update(gameTime);
                _objectiveLoc = Vector2.Zero;

                _helbeard.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds);

                // The count is compared with every holdable, not only bags, and only bags can be
                // counted.
                if (GOLDGOT >= _holdables.Count)
                {
                    _levelWin = true;
                }

                if (!Game.HELBEARD)
                {
                    // Standing within 50 of the figure on both axes shows the prompt. Pressing Use
                    // then sets the global flag and opens the unlock overlay.
                    if (PlayerOne.Position.X > _helbeard.Position.X - 50f && PlayerOne.Position.X < _helbeard.Position.X + 50f &&
                        PlayerOne.Position.Y > _helbeard.Position.Y - 50f && PlayerOne.Position.Y < _helbeard.Position.Y + 50f)
                    {
                        _prompt.Tint = Color.White;
                        _prompt.Position = new Vector2(_helbeard.Position.X, _helbeard.Position.Y - 50f);

                        if (InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.Pressed)
                        {
                            Game.HELBEARD = true;
                            _showUnlock = true;
                        }
                    }
                }
            }

            if (_showUnlock)
            {
                // Jump dismisses the overlay.
                if(InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
                {
                    _showUnlock = false;
                }
            }

            // A melee or projectile press at any time, even during the overlay, locks the medal
            // until Reload clears it.
            if (InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Pressed ||
                InputManager.Instance.CheckButtonState("Projectile", Game.PINDEX) == eKeyState.Pressed)
            {
                medalLocked = true;
            }
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);

            _sb.Begin();

            _sb.DrawString(AssetManager.Instance.GetFont("HUDFont"), "Gold Remaining: " + (_holdables.Count - GOLDGOT), new Vector2(1000f, 50f), Color.White);

            if (_showUnlock)
            {
                _unlock.Draw(_sb, Vector2.Zero);
            }

            _sb.End();
        }

        public override void Reload()
        {
            base.Reload();

            PlayerOne.MyHoldable = null;

            // Each _holdables[x] is paired with _startingLocs[x], so this matches the order in
            // which Load added the bags.
            for(int x = 0; x < _startingLocs.Count;x++)
            {
                _holdables[x].InHand = false;
                _holdables[x].Position = _startingLocs[x];
            }

            medalLocked = false;

            // Once unlocked, the figure's tint becomes fully transparent.
            if (Game.HELBEARD)
            {
                _helbeard.Tint = new Color(0, 0, 0, 0);
            }
        }
    }
}
