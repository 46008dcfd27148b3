/*
 * Drives a player character built on Person, turning gamepad input into running, jumping, hanging
 * from and sidling along ledges, dropping through platforms, blocking, combo and charged sword
 * attacks, charged shuriken throws and carrying a holdable item. Update runs after the base update
 * each frame: it places the melee hit box, advances several hand-made timers, regenerates special
 * energy and handles the holdable. The overridden _move, _attack and _setAnimation hooks read
 * input and choose the character's state. Farseer collision callbacks on the body, a small climb
 * sensor and the melee box write shared flags such as _onGround, Hanging, _canDrop and _blocking.
 * Most behaviour comes from those flags together with a set of millisecond timers, and special
 * energy is the resource that blocking and charged sword attacks spend and Update refills.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;
using Kapow;
using Kapow.Kapow2D;
using Soldier.Holdables;

namespace Soldier
{
    public class Player : Person
    {
        /// <summary>
        /// Small sensor body that rides 40 units above the player's centre (repositioned in _move);
        /// its geometry only reports contacts, which drive ledge grabbing and drop-through
        /// detection.
        /// </summary>
        private Body _personClimbSensorBody;
        private Geom _personClimbSensorGeom;
        /// <summary>
        /// Runs for 300 ms after a drop from a ledge or through a platform; while running,
        /// collision response is off, _onGround is forced false, and landing, ledge grabbing and
        /// ground snapping are suppressed.
        /// </summary>
        protected Timer _hangDropTimer;
        protected Timer _alertTimer;
        /// <summary>
        /// Created with a run time but never started or advanced in the code shown here.
        /// </summary>
        protected Timer _throwChargeTimer;
        /// <summary>
        /// Minimum gap of 1250 ms between charged shuriken throws; _attack advances it and only
        /// allows a throw once it has expired, then restarts it.
        /// </summary>
        protected Timer _startChargedGapTimer;
        /// <summary>
        /// Measures how long Melee has been kept down; it only advances while the button is down
        /// and energy is above 50, and once it has expired (400 ms of charge) releasing Melee
        /// triggers the charged sword attack instead of a normal swing.
        /// </summary>
        protected Timer _swordChargeTimer;
        /// <summary>
        /// Runs for 500 ms during a charged sword attack; while running, movement and jumping are
        /// locked, the charge animation shows and Update keeps the melee box enabled unless the
        /// attack was blocked.
        /// </summary>
        protected Timer _doingSwordChargeAttack;
        /// <summary>
        /// 200 ms stagger after a successful block, started by _smallKnockAway and advanced in
        /// Update; while running the small-knock animation is shown.
        /// </summary>
        protected Timer _smallKnockTimer;
        /// <summary>
        /// 380 ms window during which _move pushes the body upward to climb onto a ledge; gravity
        /// and collision response stay off until it ends.
        /// </summary>
        protected Timer _climbUpTimer;
        /// <summary>
        /// 700 ms window during which the climb animation is shown; it outlasts the 380 ms push so
        /// the animation can finish after the body has arrived.
        /// </summary>
        protected Timer _useClimbUpAnim;
        /// <summary>
        /// Minimum 200 ms between normal melee swings in a combo.
        /// </summary>
        protected Timer _comboGapTimer;
        /// <summary>
        /// 1200 ms window started by the first swing of a combo; once it expires _attack resets
        /// _comboCount to 0, so at most three swings fit in one window.
        /// </summary>
        protected Timer _comboForget;
        /// <summary>
        /// Grace timer of 1500 ms: DamageCollision does nothing until it has expired, and Update
        /// starts it the first time it is neither running nor expired.
        /// </summary>
        protected Timer _damHack;
        protected bool _blocking;
        /// <summary>
        /// Side the last hit came from (true = left), compared with _flipSprite to decide whether a
        /// block succeeds.
        /// </summary>
        protected bool _hitDirectionLeft;
        protected bool _wasBlocking;
        /// <summary>
        /// Only ever cleared in the code shown; when true, _knockAway does nothing.
        /// </summary>
        protected bool _cliffHang;
        /// <summary>
        /// Set once a charged sword attack fires and cleared when a new charge starts; Draw hides
        /// the ready sparkle while it is true.
        /// </summary>
        protected bool _doneCharge;
        protected Animation _chargeStarAnim;
        protected Animation _chargeSwordAnim;
        protected Animation _chargeReadyAnim;
        protected Animation _blockAnimation;
        protected Animation _smallKnockAnimation;
        protected Animation _sidleAnim;
        protected Animation _sidleIdleAnim;
        protected Animation _carryGold;
        protected Animation _jumpGold;
        protected Animation _idleGold;
        /// <summary>
        /// Special energy, starting at 100; a block needs more than 25 to start and each blocked
        /// hit costs 50, a charged sword attack needs more than 50 and costs 50, and Update
        /// regenerates it while below 100.
        /// </summary>
        protected float _specialEnergy;
        public bool Hanging;
        public bool StealthKillRange;
        /// <summary>
        /// Horizontal extent of the ledge being hung from: X holds the left edge and Y the right
        /// edge, not a position.
        /// </summary>
        private Vector2 _sidleLimit;
        public Holdable MyHoldable;
        /// <summary>
        /// Whether a drop through the floor is allowed; written by the drop sensor callbacks and
        /// recomputed from DropLimit in Update.
        /// </summary>
        protected bool _canDrop = true;
        /// <summary>
        /// True for the 250 ms run time the constructor gives the melee timer.
        /// </summary>
        public bool Attacking
        {
            get
            {
                return _meleeTimer.Running;
            }
        }
        /// <summary>
        /// Turns a negative component positive for the three sign pairs tested, e.g. a velocity of
        /// (-200, -50) gives (200, 50) and (150, -30) gives (150, 30); any other velocity is
        /// returned unchanged.
        /// </summary>
        public Vector2 MoveSpeed
        {
            get
            {
                if (_personBody.LinearVelocity.X < 0 && _personBody.LinearVelocity.Y < 0)
                {
                    return _personBody.LinearVelocity * -1;
                }
                if (_personBody.LinearVelocity.X < 0 && _personBody.LinearVelocity.Y > 0)
                {
                    return new Vector2(_personBody.LinearVelocity.X * -1, _personBody.LinearVelocity.Y);
                }
                if (_personBody.LinearVelocity.X > 0 && _personBody.LinearVelocity.Y < 0)
                {
                    return new Vector2(_personBody.LinearVelocity.X, _personBody.LinearVelocity.Y * -1);
                }
                else
                {
                    return _personBody.LinearVelocity;
                }
            }
        }
        public bool OnGround
        {
            get
            {
                return _onGround;
            }
        }

        
        /// <summary>
        /// Clears the hanging state before knocking back so the body is not left frozen on a ledge
        /// with gravity off.
        /// </summary>
        public void KnockAway()
        {
            Hanging = false;
            _knockAway();
        }

        /// <summary>
        /// Reads the Use button in its Pressed state, the same state Update uses to pick up or let
        /// go of the holdable.
        /// </summary>
        public bool Using
        {
            get
            {
                return InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.Pressed;
            }
        }
        /// <summary>
        /// Reads the Compass button in its Down state, so it stays true for as long as the button
        /// reports Down.
        /// </summary>
        public bool Compass
        {
            get
            {
                return InputManager.Instance.CheckButtonState("Compass", Game.PINDEX) == eKeyState.Down;
            }
        }
        public float EnergyRemaining { get { return _specialEnergy; } }

        /// <summary>
        /// Vertical position below which drops are disabled: Update sets _canDrop false whenever
        /// Position.Y exceeds it, so with the default of 0 any positive Y disables dropping.
        /// </summary>
        public int DropLimit;
        /// <summary>
        /// Number of normal swings in the current combo, capped at 3 and reset when _comboForget
        /// expires.
        /// </summary>
        private int _comboCount;
        /// <summary>
        /// Creates a new Soldier player.
        /// </summary>
        /// <param name="_phys">The PhysicsManager that will manage the player.</param>
        public Player(PhysicsManager _phys) :
            base(_phys)
        {
            // Climb sensor: a 5 by 2 rectangle with mass 0.1 whose geometry has no collision
            // response, so it only raises events and never pushes anything.
            _personClimbSensorBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 5f, 2.0f, 0.1f);
            _personClimbSensorGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _personClimbSensorBody, 5f, 2.0f, 5f);
            // Without this the sensor would physically collide with ledges and platforms instead
            // of just detecting them.
            _personClimbSensorGeom.CollisionResponseEnabled = false;
            // Both handlers run on every sensor contact: one may grab a ledge, the other blocks
            // drops on tagged platforms.
            _personClimbSensorGeom.OnCollision += new CollisionEventHandler(OnHandCollision);//can hang from blocks
            _personClimbSensorGeom.OnCollision += new CollisionEventHandler(OnDropCollision); // can drop through platforms
            _personClimbSensorGeom.OnSeparation += new SeparationEventHandler(OnDropCollisionEnd); // resetes drop through platforms
            _personClimbSensorGeom.CollisionCategories = CollisionCategory.Cat7;
            _personClimbSensorGeom.CollidesWith = (CollisionCategory.Cat11 | CollisionCategory.Cat8);//collide with platforms and level collision

            //Medeling for Swinging Sword
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 50f, 30.0f, 0.1f);
            // A 50 by 30 melee hit box, disabled until an attack enables it; Update moves it 50
            // units in front of the player every frame.
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 50f, 30.0f);
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += new CollisionEventHandler(MeleeCollision); // so melee hit box can hit other stuff
            _meleeGeom.CollisionCategories = CollisionCategory.Cat15;
            // Category 15 is also one of the categories DamageCollision treats as a melee hit, so
            // the player's own box uses the same category as incoming melee.
            _meleeGeom.CollidesWith = (CollisionCategory.Cat12 | CollisionCategory.Cat13);

            _specialEnergy = 100f;
            
            
            
            // Stick directions and D-pad directions get separate names, and the movement code
            // checks both so either input works.
            InputManager.Instance.AssignGamePadButton("Left", Buttons.LeftThumbstickLeft, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Right", Buttons.LeftThumbstickRight, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Drop", Buttons.LeftThumbstickDown, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Up", Buttons.LeftThumbstickUp, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DLeft", Buttons.DPadLeft, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DRight", Buttons.DPadRight, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DDrop", Buttons.DPadDown, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("DUp", Buttons.DPadUp, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Jump", Buttons.A, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Melee", Buttons.X, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Projectile", Buttons.RightShoulder, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Pause", Buttons.Start, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Block", Buttons.B, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Use", Buttons.Y, Game.PINDEX);
            InputManager.Instance.AssignGamePadButton("Compass", Buttons.LeftShoulder, Game.PINDEX);
            // Registers both character sheets and the sparkle sheet; InitAnimations later picks
            // one sheet by its key.
            AssetManager.Instance.AddTexture("Content/Art/People/viking_player", "viking_player");
            AssetManager.Instance.AddTexture("Content/Art/People/soldier_player", "soldier_player");
            AssetManager.Instance.AddTexture("Content/Art/Objects/sparkle", "sparkle");
            // Three hits of one health each are enough to bring health to zero.
            _health = 3;
            // Horizontal speed cap used by _moveLeft and _moveRight; half of it (250) applies
            // while hanging or falling without a jump.
            _maxMoveSpeed = 500f;
            _useClimbUpAnim = _timerManager.AddTimer("Use Climb Up", 700, false);
            _hangDropTimer = _timerManager.AddTimer("Hang Drop", 300, false);
            _comboGapTimer = _timerManager.AddTimer("Combo Gap", 200, false);
            _comboForget = _timerManager.AddTimer("Combo Forget", 1200, false);
            // Started at once so it can expire and allow the very first swing.
            _comboGapTimer.Start();

            // Timers built with new Timer are not given to _timerManager, so this class advances
            // the ones it uses in Update, _move or _attack.
            _smallKnockTimer = new Timer("");
            _smallKnockTimer.RunTime = 200f;

            _climbUpTimer = new Timer("ClimbTimer");
            _climbUpTimer.RunTime = 380f;

            _startChargedGapTimer = new Timer("");
            _startChargedGapTimer.RunTime = 1250f;
            _startChargedGapTimer.Start();

            _throwChargeTimer = new Timer("");
            _throwChargeTimer.RunTime = 300f;

            _alertTimer = new Timer("AlertTimer");
            _alertTimer.RunTime = 300f;

            _swordChargeTimer = new Timer("");
            _swordChargeTimer.RunTime = 400f;

            _doingSwordChargeAttack = new Timer("");
            _doingSwordChargeAttack.RunTime = 500f;


            _startChargedGapTimer.Start();
            // Melee duration; this is what Attacking and the movement and jump locks check.
            _meleeTimer.RunTime = 250f;
            _damHack = _timerManager.AddTimer("", 1500, false);
        }
        /// <summary>
        /// Manages physics collision between the player and everything else. Overridden for more detailed collision.
        /// </summary>
        /// <param name="g1">The current geometry for the player.</param>
        /// <param name="g2">The geometry with which the player is colliding</param>
        /// <param name="contactList">The list of all contacts between the player and other colliding geometries</param>
        /// <returns></returns>
        protected override bool OnCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            // Heavy drag on any contact damps sliding once the body touches something.
            _personBody.LinearDragCoefficient = 50f;
            // The landing sound plays only when falling faster than 25 while airborne, and never
            // during a drop, so small bumps and drop-throughs are silent.
            if (!_onGround && _personBody.LinearVelocity.Y > 25 && !_hangDropTimer.Running)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "person_land", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _onGround = true;
            }
            // A thrown player recovers on its first contact after the thrown timer ends: the
            // get-up timer and animation restart from the beginning.
            if (_thrown && !_thrownTimer.Running)
            {
                _thrown = false;
                _getUpTimer.Reset();
                _getUpTimer.Start();
                _getUpAnim.CurrentFrame = 0;
            }
            // Any contact counts as ground unless the player is in the middle of a drop.
            if (!_hangDropTimer.Running)
            {
                _onGround = true;
            }
            if (!_hangDropTimer.Running)
            {
                // If the player's centre is below the top of the other geometry and not jumping,
                // the body is snapped to sit on top, 1 unit into it. Example: a geometry at Y 500
                // with height 40 has its top at 480; a player 100 high is moved to 480 - 50 + 1 =
                // 431.
                if (!_jumpTimer.Running && _personBody.Position.Y > g2.Position.Y - g2.AABB.Height / 2)
                {
                    _personBody.Position = new Vector2(_personBody.Position.X, g2.Position.Y - g2.AABB.Height / 2 - _personGeom.AABB.Height / 2 + 1);
                }
                // Vertical velocity is zeroed on every contact outside a drop, which stops
                // bouncing and also cancels upward motion into a ceiling.
                _personBody.LinearVelocity = new Vector2(_personBody.LinearVelocity.X, 0);
            }
            // Returning true lets Farseer keep its normal contact response for this pair.
            return true;
        }

        /// <summary>
        /// Manages physics collision between the player and another damage dealing geometry.
        /// </summary>
        /// <param name="g1">The player's geometry.</param>
        /// <param name="g2">The other, damage dealing geometry.</param>
        /// <param name="contactList">The list of all contacts between the player and other colliding geometries</param>
        /// <returns></returns>
        protected override bool DamageCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            // Every effect of a hit waits until the 1500 ms grace timer has expired.
            if (_damHack.Expired)
            {
                // Any damage contact cancels a sword charge in progress.
                _swordChargeTimer.Reset();

                // Hit side starts from relative position: a damaging geometry to the right gives
                // false.
                if (g2.Position.X > Position.X)
                {
                    _hitDirectionLeft = false;
                }
                else
                {
                    _hitDirectionLeft = true;
                }

                // The tag and facing can override that: a "True" tag while facing right makes the
                // hit count as from the right, any other tag while facing left makes it count as
                // from the left. Relative position only decides for a "True" tag while facing left
                // or another tag while facing right.
                if (g2.Tag != null && g2.Tag.Equals("True"))
                {
                    _flipKnock = true;
                    if (!_flipSprite)
                    {
                        _hitDirectionLeft = false;
                    }
                }
                else
                {
                    _flipKnock = false;
                    if (_flipSprite)
                    {
                        _hitDirectionLeft = true;
                    }
                }

                // A block only works when the hit side matches the facing side (_flipSprite true
                // means facing left), so a blocking player hit from behind is treated as
                // unblocked.
                if (_blocking && _hitDirectionLeft == _flipSprite)
                {
                    // These are the categories of shuriken, melee and hammer hits. A
                    // block costs 50 energy, so energy can go below zero. Blocking itself needs
                    // more than 25 energy.
                    if (g2.CollisionCategories == CollisionCategory.Cat14 || g2.CollisionCategories == CollisionCategory.Cat15 ||g2.CollisionCategories==CollisionCategory.Cat19)
                    {
                        _specialEnergy -= 50f;
                        AudioManager.Instance.PlaySound("WeaponSounds", "block",
                        new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                        // Knock direction is set opposite to the facing, so _smallKnockAway pushes
                        // the player backward.
                        if (_flipSprite)
                        {
                            _flipKnock = false;
                        }
                        else
                        {
                            _flipKnock = true;
                        }
                        // These globals carry a block effect and its position to other code.
                        Game.SHOWBLOCK = true;
                        Game.SHOWBLOCKLOC = Position;
                        _smallKnockAway();
                    }
                }
                else 
                {
                    // No further damage while already thrown or getting up.
                    if (!_thrown && !_getUpTimer.Running)
                    {
                        if (g2.CollisionCategories == CollisionCategory.Cat14)
                        {//shuriken hit
                            _health -= 1;
                            _knockAwayVeloc = 5000;
                            // Full knock-back (5000) only when the star flies against the player's
                            // facing, i.e. hits from the front. A star moving right that hits a
                            // player facing right, or one moving left that hits a player facing
                            // left, sets the knock value to 0.
                            if (g2.Body.LinearVelocity.X > 0)
                            {
                                if (_flipSprite)
                                {
                                    _flipKnock = false;
                                }
                                else
                                {
                                    _flipKnock = false;
                                    _knockAwayVeloc = 0;
                                }
                            }
                            else
                            {
                                if (_flipSprite)
                                {
                                    _knockAwayVeloc = 0;
                                    _flipKnock = false;
                                }
                                else
                                {
                                    _flipKnock = true;
                                }
                            }
                            // Restores normal physics in case the player was hanging or climbing
                            // with gravity and collision response off.
                            _personBody.LinearDragCoefficient = 50f;
                            _personGeom.CollisionResponseEnabled = true;
                            _personBody.IgnoreGravity = false;
                            _cliffHang = false;
                            Hanging = false;
                            _knockAway();
                            Game.SHOWHIT = true;
                            Game.SHOWHITLOC = Position;
                            AudioManager.Instance.PlaySound("PeopleSounds", "projectile_hit",new Vector3(Position.X,Position.Y,0));
                        }
                        if (g2.CollisionCategories == CollisionCategory.Cat22)
                        {//spear hit
                            // Spear hits use the same direction rules and health cost as shuriken
                            // hits.
                            _knockAwayVeloc = 5000;
                            if (g2.Body.LinearVelocity.X > 0)
                            {
                                if (_flipSprite)
                                {
                                    _flipKnock = false;
                                }
                                else
                                {
                                    _flipKnock = false;
                                    _knockAwayVeloc = 0;
                                }
                            }
                            else
                            {
                                if (_flipSprite)
                                {
                                    _knockAwayVeloc = 0;
                                    _flipKnock = false;
                                }
                                else
                                {
                                    _flipKnock = true;
                                }
                            }
                            _personBody.LinearDragCoefficient = 50f;
                            _personGeom.CollisionResponseEnabled = true;
                            _personBody.IgnoreGravity = false;
                            _cliffHang = false;
                            Hanging = false;
                            _health-=1;
                            _knockAway();
                            Game.SHOWHIT = true;
                            Game.SHOWHITLOC = Position;
                            AudioManager.Instance.PlaySound("PeopleSounds", "projectile_hit",new Vector3(Position.X,Position.Y,0));
                        }

                        // Categories 15 and 19 count as melee; they are ignored while the jump
                        // timer runs, so jumping avoids melee hits.
                        if (g2.CollisionCategories == CollisionCategory.Cat15 ||g2.CollisionCategories==CollisionCategory.Cat19)
                        {//melee hit
                            if (!_jumpTimer.Running)
                            {
                                AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0));

                                // Only the hammer category costs health; a category 15 hit knocks
                                // back without reducing health here.
                                if (g2.CollisionCategories == CollisionCategory.Cat19)//took damage from hammer
                                {
                                    _health -= 1;
                                }

                                Hanging = false;
                                // The player's own swing is cancelled when hit.
                                _meleeBody.Enabled = false;
                                _knockAway();
                                Game.SHOWHIT = true;
                                Game.SHOWHITLOC = Position;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Manages detecting building hanging collisions.
        /// </summary>
        /// <param name="g1">The hand (block grabbing) geometry</param>
        /// <param name="g2">The hanging geometry</param>
        /// <param name="contactList">The list of all contacts between the hand geometry and other colliding geometries</param>
        /// <returns></returns>
        protected virtual bool OnHandCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {//can hang from blocks
            // Ledges can't be grabbed while carrying an item in hand.
            if (MyHoldable == null || !MyHoldable.InHand)
            {
                // A grab needs the body to be moving down (positive Y) in the air, outside a jump,
                // not already hanging, not dropping, not climbing, not thrown, and the touched
                // geometry must not be tagged "dropblock".
                if (_personBody.LinearVelocity.Y > 0.0f && !_onGround && !_jumpTimer.Running && !Hanging && !_hangDropTimer.Running
                    && (string)g2.Tag != "dropblock"
                    && !_useClimbUpAnim.Running && !_thrown)
                {
                    AudioManager.Instance.PlaySound("PeopleSounds", "Sidle",
                    new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                    Hanging = true;
                    // Freezing the body and turning off gravity and collision response is what
                    // holds the player on the ledge; _move restores both once hanging ends.
                    _personBody.LinearVelocity = new Vector2(0.0f, 0f);
                    _personGeom.CollisionResponseEnabled = false;
                    _personBody.IgnoreGravity = true;
                    // Example: a ledge with AABB position X 300 and width 200 gives limits (200,
                    // 400); sidling then stops 25 units inside each edge.
                    _sidleLimit = new Vector2((g2.AABB.Position.X) - g2.AABB.Width / 2, (g2.AABB.Position.X) + g2.AABB.Width / 2);
                }
            }
            return true;
        }
        
        /// <summary>
        /// Every frame in the sheet is 150 by 125, and the Y of each rectangle selects a row of the
        /// sheet named by _filename; the last animation uses the separate sparkle sheet.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            _throwAnim = new Animation();
            _throwAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _throwAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(900, 375, 150, 125));
            // _throwChargedStar later sets this speed to 100, and nothing shown sets it back.
            _throwAnim.Speed = 200f;
            _throwAnim.Loop = false;
            _throwAnim.Center();

            _swordSlashAnim = new Animation();
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim.addFrame(new Rectangle(0, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1050, 500, 150, 125));
            _swordSlashAnim.Speed = 200f;
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Center();

            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Speed = 400f;
            _runAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.Loop = false;
            _idleAnim.Speed = 300f;
            _idleAnim.Center();

            // The idle start and end animations use the same four frames in opposite order, so the
            // idle flourish plays out and then back.
            _idleStart = new Animation();
            _idleStart.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleStart.addFrame(new Rectangle(300, 250, 150, 125));
            _idleStart.addFrame(new Rectangle(450, 250, 150, 125));
            _idleStart.addFrame(new Rectangle(600, 250, 150, 125));
            _idleStart.addFrame(new Rectangle(750, 250, 150, 125));
            _idleStart.Loop = false;
            _idleStart.Speed = 500f;
            _idleStart.Center();

            _idleEnd = new Animation();
            _idleEnd.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleEnd.addFrame(new Rectangle(750, 250, 150, 125));
            _idleEnd.addFrame(new Rectangle(600, 250, 150, 125));
            _idleEnd.addFrame(new Rectangle(450, 250, 150, 125));
            _idleEnd.addFrame(new Rectangle(300, 250, 150, 125));
            _idleEnd.Loop = false;
            _idleEnd.Speed = 500f;
            _idleEnd.Center();

            _jumpAnim = new Animation();
            _jumpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _jumpAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(1200, 125, 150, 125));
            // The jump ends on the single frame used by the fall animation, so switching from jump
            // to fall does not jump visually.
            _jumpAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _jumpAnim.Speed = 700f;
            _jumpAnim.Loop = false;
            _jumpAnim.Center();

            _fallAnim = new Animation();
            _fallAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _fallAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _fallAnim.Speed = 200f;
            _fallAnim.Loop = false;
            _fallAnim.Center();

            _deathAnim = new Animation();
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _deathAnim.addFrame(new Rectangle(00, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 1000, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 1000, 150, 125));
            _deathAnim.Speed = 400f;
            _deathAnim.Loop = false;
            _deathAnim.Center();

            _climbAnim = new Animation();
            _climbAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _climbAnim.addFrame(new Rectangle(00, 875, 150, 125));
            _climbAnim.addFrame(new Rectangle(150, 875, 150, 125));
            _climbAnim.addFrame(new Rectangle(300, 875, 150, 125));
            _climbAnim.addFrame(new Rectangle(450, 875, 150, 125));
            // After four climb frames the climb plays part of the jump row backwards.
            _climbAnim.addFrame(new Rectangle(1200, 125, 150, 125));
            _climbAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _climbAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _climbAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _climbAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _climbAnim.Speed = 700f;
            _climbAnim.Loop = false;
            _climbAnim.Center();

            // Thrown and death use the same frames at different speeds.
            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(00, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(750, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 1000, 150, 125));
            _thrownAnim.Speed = 500f;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            _getUpAnim = new Animation();
            _getUpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _getUpAnim.addFrame(new Rectangle(00, 1125, 150, 125));
            _getUpAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _getUpAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _getUpAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _getUpAnim.Speed = 250f;
            _getUpAnim.Loop = false;
            _getUpAnim.Center();


            _stunAnim = new Animation();
            _stunAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _stunAnim.addFrame(new Rectangle(00, 1125, 150, 125));
            _stunAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _stunAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _stunAnim.Speed = 700f;
            _stunAnim.Loop = false;
            _stunAnim.Center();

            _carryGold = new Animation();
            _carryGold.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _carryGold.addFrame(new Rectangle(00, 1500, 150, 125));
            _carryGold.addFrame(new Rectangle(150, 1500, 150, 125));
            _carryGold.addFrame(new Rectangle(300, 1500, 150, 125));
            _carryGold.addFrame(new Rectangle(450, 1500, 150, 125));
            _carryGold.addFrame(new Rectangle(600, 1500, 150, 125));
            _carryGold.addFrame(new Rectangle(750, 1500, 150, 125));
            _carryGold.addFrame(new Rectangle(900, 1500, 150, 125));
            _carryGold.Speed = 400f;
            _carryGold.Loop = true;
            _carryGold.Center();

            // Jumping and idling while carrying each show one frame of the carry row.
            _jumpGold = new Animation();
            _jumpGold.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _jumpGold.addFrame(new Rectangle(450, 1500, 150, 125));
            _jumpGold.Speed = 400f;
            _jumpGold.Loop = true;
            _jumpGold.Center();

            _idleGold = new Animation();
            _idleGold.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleGold.addFrame(new Rectangle(0, 1500, 150, 125));
            _idleGold.Speed = 400f;
            _idleGold.Loop = true;
            _idleGold.Center();

            _sidleAnim = new Animation();
            _sidleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _sidleAnim.addFrame(new Rectangle(00, 625, 150, 125));
            _sidleAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _sidleAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _sidleAnim.addFrame(new Rectangle(450, 625, 150, 125));
            _sidleAnim.addFrame(new Rectangle(600, 625, 150, 125));
            _sidleAnim.addFrame(new Rectangle(750, 625, 150, 125));
            _sidleAnim.Speed = 400f;
            _sidleAnim.Loop = true;
            _sidleAnim.Center();

            _sidleIdleAnim = new Animation();
            _sidleIdleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _sidleIdleAnim.addFrame(new Rectangle(0, 625, 150, 125));
            _sidleIdleAnim.Speed = 400f;
            _sidleIdleAnim.Loop = false;
            _sidleIdleAnim.Center();

            _blockAnimation = new Animation();
            _blockAnimation.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _blockAnimation.addFrame(new Rectangle(900, 625, 150, 125));
            _blockAnimation.addFrame(new Rectangle(1050, 625, 150, 125));
            _blockAnimation.addFrame(new Rectangle(1200, 625, 150, 125));
            _blockAnimation.Speed = 100f;
            _blockAnimation.Loop = false;
            _blockAnimation.Center();

            _smallKnockAnimation = new Animation();
            _smallKnockAnimation.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _smallKnockAnimation.addFrame(new Rectangle(1350, 625, 150, 125));
            _smallKnockAnimation.Speed = 300f;
            _smallKnockAnimation.Loop = false;
            _smallKnockAnimation.Center();

            _chargeSwordAnim = new Animation();
            _chargeSwordAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _chargeSwordAnim.addFrame(new Rectangle(450, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(600, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(750, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(900, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(1050, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(1200, 1375, 150, 125));
            _chargeSwordAnim.Speed = 300f;
            _chargeSwordAnim.Loop = false;
            _chargeSwordAnim.Center();

            // Single frame: the first frame of the throw row.
            _chargeStarAnim = new Animation();
            _chargeStarAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _chargeStarAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _chargeStarAnim.Speed = 400f;
            _chargeStarAnim.Loop = false;
            _chargeStarAnim.Center();

            _chargeReadyAnim = new Animation();
            _chargeReadyAnim.TheTexture = AssetManager.Instance.GetTexture("sparkle");
            // Four sparkle frames play 0, 13, 26, 13 so the sparkle pulses back and forth.
            _chargeReadyAnim.addFrame(new Rectangle(0, 0, 13, 20));
            _chargeReadyAnim.addFrame(new Rectangle(13, 0, 13, 20));
            _chargeReadyAnim.addFrame(new Rectangle(26, 0, 13, 20));
            _chargeReadyAnim.addFrame(new Rectangle(13, 0, 13, 20));
            _chargeReadyAnim.Speed = 300f;
            _chargeReadyAnim.Center();

            // Starts in the plain idle animation.
            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Stagger after a blocked hit: a 5000 sideways impulse whose sign comes from _flipKnock
        /// (false pushes right, true pushes left), skipped while hanging.
        /// </summary>
        protected void _smallKnockAway()
        {
            _personBody.LinearDragCoefficient = 50f;
            if (!Hanging)
            {
                _smallKnockTimer.Start();
                if (!_flipKnock)
                {
                    _personBody.ApplyImpulse(new Vector2(5000f, 0f));
                }
                else
                {
                    _personBody.ApplyImpulse(new Vector2(-5000f, 0f));
                }
            }
        }
        /// <summary>
        /// Manages soldier movement in the update loop.
        /// </summary>
        /// <param name="gameTime">Time since the last frame in milliseconds.</param>
        protected override void _move(float gameTime)
        {
            // The base movement runs first and its results can be overridden by the player logic
            // below.
            base._move(gameTime);

            // During a drop collision response stays off so the body can pass through the
            // platform.
            if (_hangDropTimer.Running)
            {
                _personGeom.CollisionResponseEnabled = false;
            }
            else
            {
                _personGeom.CollisionResponseEnabled = true;
            }
            if (_hangDropTimer.Running)
            {
                _onGround = false;
            }
            // The climb sensor follows the body 40 units above its centre, roughly at hand height.
            _personClimbSensorBody.Position = new Vector2(_personBody.Position.X, _personBody.Position.Y - 40);

            // Outside a climb, hang or drop, normal physics is put back.
            if (!_climbUpTimer.Running && !Hanging && !_hangDropTimer.Running)
            {
                _personGeom.CollisionResponseEnabled = true;
                _personBody.IgnoreGravity = false;
            }

            if (Hanging)
            {
                if (_personBody.LinearVelocity.X > 0f)
                {
                    // Sidle animation speed is 800 minus horizontal speed, e.g. moving at 200
                    // either way gives 600.
                    _sidleAnim.Speed = 600f - _personBody.LinearVelocity.X + 200f;
                }
                else
                {
                    _sidleAnim.Speed = 600f - (_personBody.LinearVelocity.X * -1) + 200f;
                }
                // Down (D-pad, or stick below -0.4) with Jump drops off the ledge, if dropping is
                // allowed; the 300 ms drop timer keeps the ledge from being grabbed again at once.
                if ((InputManager.Instance.CheckButtonState("DDrop", Game.PINDEX) == eKeyState.Down
                || InputManager.Instance.CheckLeftStick(Game.PINDEX).Y < -0.4f)
                    && InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Held && _canDrop)
                {
                    Hanging = false;
                    _hangDropTimer.Reset();
                    _hangDropTimer.Start();
                    _personGeom.CollisionResponseEnabled = true;
                    _personBody.IgnoreGravity = false;
                    _cliffHang = false;
                    _jumpSpeedLimit.Start();
                    _jumpAnim.CurrentFrame = 0;
                }
                else
                {
                    // Jump alone climbs up: the body leaves the hang with gravity and collision
                    // response off, then the climb timer pushes it up.
                    if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Held)
                    {
                        Hanging = false;
                        _climbUpTimer.Reset();
                        _climbUpTimer.Start();
                        _personGeom.CollisionResponseEnabled = false;
                        _personBody.IgnoreGravity = true;
                        _climbAnim.CurrentFrame = 0;
                        _useClimbUpAnim.Reset();
                        _useClimbUpAnim.Start();
                        _jumpSpeedLimit.Start();
                    }
                }
            }
            // Blocking requires empty hands, ground contact, no active swing, the Block button
            // down and energy above 25.
            if (MyHoldable == null || !MyHoldable.InHand)
            {
                if (_onGround && (_personBody.LinearVelocity.X < 15f || _personBody.LinearVelocity.X > -15f))
                {
                    if (!_meleeTimer.Running && InputManager.Instance.CheckButtonState("Block", Game.PINDEX) == eKeyState.Down && _specialEnergy > 25f)
                    {
                        // The block animation restarts only on the first frame of a block, not on
                        // every frame it is held.
                        if (!_wasBlocking)
                        {
                            _blockAnimation.CurrentFrame = 0f;
                        }
                        _blocking = true;
                    }
                    else
                    {
                        _blocking = false;
                    }
                }
                else
                {
                    _blocking = false;
                }
            }
            else
            {
                _blocking = false;
            }
            // Kept so the next frame can tell whether a block has just started.
            _wasBlocking = _blocking;


            // Since && binds tighter than ||, movement is allowed when neither jumping nor
            // throwing, or once a throw is older than 400 ms even during a jump.
            if (!_jumpTimer.Running && !_projectileTimer.Running || _projectileTimer.ElapsedTime > 400f)
            {
                // Swings, charged attacks and getting up lock movement completely, and blocking
                // only stops it.
                if (!_meleeTimer.Running && !_doingSwordChargeAttack.Running && !_getUpTimer.Running)
                {
                    if (!_blocking)
                    {
                        // Left wins when both directions are held.
                        if ((InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Down
                        || InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Down) && _canMoveLeft)
                        {
                            _moveLeft(gameTime);
                        }
                        else
                        {
                            if ((InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Down
                            || InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Down) && _canMoveRight)
                            {
                                _moveRight(gameTime);
                            }
                            else
                            {
                                _moveStop(gameTime);
                            }
                        }
                    }
                    else
                    {
                        _moveStop(gameTime);
                    }
                }
            }
            // While climbing, a steady upward force of 1850 per millisecond lifts the body onto
            // the ledge; negative Y is up here.
            if (_climbUpTimer.Running)
            {
                _personBody.LinearDragCoefficient = 50f;
                _personBody.ApplyForce(new Vector2(0f, -1850f * gameTime));
            }
            // Down with Jump on solid ground (not a ledge) drops through the floor: collision
            // response goes off for the 300 ms drop timer, while gravity stays on so the body
            // falls.
            if ((MyHoldable == null || !MyHoldable.InHand)
                && (InputManager.Instance.CheckButtonState("DDrop", Game.PINDEX) == eKeyState.Down
                || InputManager.Instance.CheckLeftStick(Game.PINDEX).Y < -0.4f)
                && InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Held && _canJump() && _canDrop)
            {
                Hanging = false;
                _hangDropTimer.Reset();
                _hangDropTimer.Start();
                _personGeom.CollisionResponseEnabled = false;
                _personBody.IgnoreGravity = false;
                _cliffHang = false;
                _jumpSpeedLimit.Start();
                _jumpAnim.CurrentFrame = 0;
            }
            else
            {
                // A jump needs _canJump and no climb in progress; Jump is read in the same state
                // as the ledge and drop checks above, so the drop branch wins when Down is also
                // held.
                if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Held && _canJump() && !_climbUpTimer.Running)
                {
                    _jumpAnim.CurrentFrame = 0;
                    _jumpTimer.Reset();
                    _jumpTimer.Start();
                    _jumpSpeedLimit.Start();
                }
            }
            // This timer is advanced here, once per _move call.
            _doingSwordChargeAttack.Update(gameTime);
        }

        /// <summary>
        /// Jumping needs no current jump, no throw younger than 200 ms, no swing, charged attack or
        /// get-up, and ground contact, in that order.
        /// </summary>
        private bool _canJump()
        {
            if (!_jumpTimer.Running)
            {
                if (!_projectileTimer.Running || _projectileTimer.ElapsedTime > 200f)
                {
                    if (!_meleeTimer.Running && !_doingSwordChargeAttack.Running && !_getUpTimer.Running)
                    {
                        return _onGround;
                    }
                    else { return false; }
                }
                else { return false; }
            }
            else { return false; }
        }
        /// <summary>
        /// Manages soldier attack with choice of attack and projectile management for rotating projectiles.
        /// </summary>
        /// <param name="gameTime">Time since the last frame in mili-seconds.</param>
        /// <param name="_projectileManager">The ProjectileManager that sets the soldier's projectile.</param>
        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            base._attack(gameTime, _projectileManager);

            // An expired forget window ends the current combo.
            if(_comboForget.Expired){
                _comboCount = 0;
            }
            _alertTimer.Update(gameTime);
            // Hook for airborne attacks, called every frame before the ground checks.
            _airAttack(_projectileManager);
            if (MyHoldable == null || !MyHoldable.InHand)
            {
                if (_onGround && (_personBody.LinearVelocity.X < 15f || _personBody.LinearVelocity.X > -15f))
                {
                    if (!_blocking)
                    {
                        // Holding Melee with more than 50 energy builds the charge; the charged
                        // animation is kept at its first frame until the attack fires.
                        if (InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Down && _specialEnergy > 50f)
                        {
                            _swordChargeTimer.Update(gameTime);
                            _chargeSwordAnim.CurrentFrame = 0f;
                        }
                        else
                        {
                            if (InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Pressed)
                            {
                                // On release, a full 400 ms charge fires the charged attack and
                                // spends 50 energy; otherwise it is a normal swing, if the gap has
                                // passed and fewer than three swings are in this combo.
                                if (_swordChargeTimer.Expired)
                                {
                                    _doingSwordChargeAttack.Reset();
                                    _doingSwordChargeAttack.Start();
                                    _ChargedSwordAttack();
                                    _specialEnergy -= 50f;
                                    // These Game flags record that an action happened for other
                                    // code to read.
                                    Game.checkChargedAttack = true;
                                }
                                else
                                {
                                    if (_comboGapTimer.Expired && _comboCount < 3)
                                    {
                                        // Only the first swing of a combo starts the forget
                                        // window, so the window is measured from that swing, not
                                        // from the latest.
                                        if (!_comboForget.Running)
                                        {
                                            _comboForget.Start();
                                        }
                                        _comboGapTimer.Start();
                                        _comboCount += 1;
                                        _melee();
                                        Game.checkMelee = true;
                                    }
                                }

                            }
                            else
                            {
                                // Starting the charge timer here begins a new charge and lets the
                                // sparkle appear again.
                                if (InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Held)
                                {
                                    _swordChargeTimer.Start();
                                    _doneCharge = false;
                                }
                            }
                        }

                    }
                }
            }

            if (MyHoldable == null || !MyHoldable.InHand)
            {
                if (_onGround && (_personBody.LinearVelocity.X < 15f || _personBody.LinearVelocity.X > -15f))
                {
                    // Throwing needs empty hands, ground contact, no throw younger than 180 ms, no
                    // block, Projectile pressed, and the 1250 ms gap between charged throws to
                    // have passed.
                    if (_projectileTimer.ElapsedTime > 180f || !_projectileTimer.Running)
                    {
                        if (!_blocking && InputManager.Instance.CheckButtonState("Projectile", Game.PINDEX) == eKeyState.Pressed && _startChargedGapTimer.Expired)
                        {
                            _throwChargedStar(_projectileManager);
                            Game.checkProjectile = true;
                            _startChargedGapTimer.Start();
                        }
                    }
                }
            }
            // Advanced after the checks, so a throw fired this frame counts its gap from the next
            // frame.
            _startChargedGapTimer.Update(gameTime);
        }
        /// <summary>
        /// Manages the soldier's current animation in the update loop.
        /// </summary>
        /// <param name="gameTime">Time since the last frame in milliseconds.</param>
        protected override void _setAnimation(float gameTime)
        {
            // Animations are chosen in priority order: carrying first, then get-up, thrown, melee,
            // throw, climb, airborne, running and idle; later checks for death, hanging, the
            // charged attack, small knock and blocking can replace the choice.
            _noFlip = false;
            if (MyHoldable != null && MyHoldable.InHand)
            {
                if (!_onGround)
                {
                    _currentAnimation = _jumpGold;
                }
                else if (_personBody.LinearVelocity.X > 15f || _personBody.LinearVelocity.X < -15f)
                {
                    _currentAnimation = _carryGold;
                }
                else
                {
                    _currentAnimation = _idleGold;
                }
            }
            else if (_getUpTimer.Running)
            {
                _currentAnimation = _getUpAnim;
                _resetIdle();
            }
            else if (_thrownTimer.Running)
            {
                _currentAnimation = _thrownAnim;
                _resetIdle();
            }
            else if (_meleeTimer.Running)
            {
                _currentAnimation = _swordSlashAnim;
                _resetIdle();
            }
            else if (_projectileTimer.Running && !((_projectileTimer.ElapsedTime > 500f) && ((_personBody.LinearVelocity.X > 50f) || (_personBody.LinearVelocity.X < -50f)))
                && _onGround)
            {
                _currentAnimation = _throwAnim;
                _resetIdle();
            }
            else if (_useClimbUpAnim.Running)
            {
                _currentAnimation = _climbAnim;
                _resetIdle();
            }
            else if (!_onGround)
            {
                // In the air, the jump animation plays while the jump speed limit timer runs and
                // the fall frame afterwards.
                if (_jumpSpeedLimit.Running)
                {
                    _currentAnimation = _jumpAnim;
                }
                else
                {
                    _currentAnimation = _fallAnim;
                }
                _resetIdle();
            }
            else if (_personBody.LinearVelocity.X > 15f || _personBody.LinearVelocity.X < -15f)
            {
                _currentAnimation = _runAnim;
                _resetIdle();
            }
            else
            {
                // The idle timer only advances while standing still, so it pauses during any other
                // animation.
                _idleTimer.Update(gameTime);
                // Idle cycles through three phases: plain idle for a random time, then the start
                // flourish, then the reverse end flourish, then plain idle again, each switch
                // happening when the idle timer expires and picking the next random run time.
                if (_idleAnimStart)
                {
                    _currentAnimation = _idleStart;
                    if (_idleTimer.Expired)
                    {
                        _idleTimer.RunTime = _ranGen.Next(300, 2000);
                        _idleTimer.Reset();
                        _idleTimer.Start();
                        _idleAnimStart = false;
                        _idleAnimEnd = true;
                        _idleEnd.CurrentFrame = 0;
                    }
                }
                else if (_idleAnimEnd)
                {
                    _currentAnimation = _idleEnd;
                    if (_idleTimer.Expired)
                    {
                        _idleTimer.RunTime = _ranGen.Next(300, 2000);
                        _idleTimer.Reset();
                        _idleTimer.Start();
                        _idleAnimStart = false;
                        _idleAnimEnd = false;
                    }
                }
                else
                {
                    _currentAnimation = _idleAnim;
                    // A fresh idle timer (neither running nor expired) gets a first random delay
                    // of under 1500 ms.
                    if (!_idleTimer.Running && !_idleTimer.Expired)
                    {
                        _idleTimer.RunTime = _ranGen.Next(1500);
                        _idleTimer.Reset();
                        _idleTimer.Start();
                    }
                    if (_idleTimer.Expired)
                    {
                        _idleTimer.RunTime = _ranGen.Next(2000, 5000);
                        _idleTimer.Reset();
                        _idleTimer.Start();
                        _idleAnimStart = true;
                        _idleStart.CurrentFrame = 0;
                    }
                }
            }

            // Death overrides every choice above.
            if (_health <= 0)
            {
                _currentAnimation = _deathAnim;
                _resetIdle();
            }
            if (!_noFlip)
            {
                _currentAnimation.FlipHorizontal = _flipSprite;
            }
            if (_health > 0)
            {
                // While alive, hanging replaces everything: the sidle loop when moving faster than
                // 15 either way, otherwise the still sidle frame.
                if ((_personBody.LinearVelocity.X > 15f || _personBody.LinearVelocity.X < -15f) && Hanging)
                {
                    _currentAnimation = _sidleAnim;
                }
                else
                {
                    if (Hanging)
                    {
                        _currentAnimation = _sidleIdleAnim;
                    }
                    else if (_doingSwordChargeAttack.Running)
                    {
                        _currentAnimation = _chargeSwordAnim;
                        if(!_noFlip){
                            _currentAnimation.FlipHorizontal = _flipSprite;
                        }
                    }
                    else if (_smallKnockTimer.Running)
                    {
                        _currentAnimation = _smallKnockAnimation;
                    }
                    else if (_blocking)
                    {
                        _currentAnimation = _blockAnimation;
                    }
                }
                // Facing is applied again because the animation may have been replaced after the
                // earlier flip.
                _currentAnimation.FlipHorizontal = _flipSprite;
            }
            // The sparkle runs every frame even when not drawn, so it is already animating when it
            // appears.
            _chargeReadyAnim.Update(gameTime);
        }
        /// <summary>
        /// Manages the launching of a charged shuriken.
        /// </summary>
        /// <param name="_projectileManager">The projectile manager for projectile in the level.</param>
        protected virtual void _throwChargedStar(ProjectilesManager _projectileManager)
        {
            AudioManager.Instance.PlaySound("WeaponSounds", "throw_noise",
                    new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            // Halving the speed value set in InitAnimations changes how this throw animation
            // plays.
            _throwAnim.Speed = 100f;
            _throwAnim.CurrentFrame = 0;
            // Restarting the projectile timer starts the throw's animation window and the move and
            // jump locks that depend on its elapsed time.
            _projectileTimer.Reset();
            _projectileTimer.Start();
            // The star spawns 32 units left of centre when facing left or 22 right of it when
            // facing right, 20 below centre; its vertical component is a random draw under 40
            // minus 35, e.g. a draw of 10 gives -25.
            if (_flipSprite)
            {
                _projectileManager.AddShuriken(new Vector2(Position.X - 32, Position.Y + 20), _flipSprite, new Vector2(750f, _ranGen.Next(40) - 35), true);
            }
            else
            {
                _projectileManager.AddShuriken(new Vector2(Position.X + 22, Position.Y + 20), _flipSprite, new Vector2(750f, _ranGen.Next(40) - 35), true);
            }
        }
        /// <summary>
        /// Manages the soldiers charged sword attack.
        /// </summary>
        protected virtual void _ChargedSwordAttack()
        {
            AudioManager.Instance.PlaySound("WeaponSounds", "sword_swing",
                                new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            AudioManager.Instance.PlaySound("WeaponSounds", "throw_noise",
        new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            // Marks the charge as used so Draw stops showing the ready sparkle.
            _doneCharge = true;
            // Resetting the charge timer means a new full charge is needed for the next charged
            // attack.
            _swordChargeTimer.Reset();
            _doingSwordChargeAttack.Start();
            // Velocity is cleared first so the lunge impulse is the same no matter how the player
            // was moving.
            _personBody.LinearVelocity = Vector2.Zero;
            // Clearing the blocked flag lets Update enable the melee box for the whole attack.
            _meleeBlocked = false;
            if (_flipSprite)
            {
                // The lunge is a 10000 impulse in the facing direction with 5000 upward.
                _personBody.ApplyImpulse(new Vector2(-10000f, -5000f));
            }
            else
            {
                _personBody.ApplyImpulse(new Vector2(10000f, -5000f));
            }
        }
        /// <summary>
        /// Draws the soldier.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch to draw the enemy.</param>
        /// <param name="drawPosition">The drawing offset from 0,0.</param>
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            base.Draw(spriteBatch, drawPosition);
            // The ready sparkle shows once a charge is full and until it is used.
            if ((_swordChargeTimer.Expired) && !_doneCharge)
            {
                // Facing left puts the sparkle 20 units right of the draw position, facing right
                // 20 units left, both 8 down.
                if (_flipSprite)
                {
                    _chargeReadyAnim.Draw(spriteBatch, new Vector2(drawPosition.X + 20, drawPosition.Y +8));
                }
                else
                {
                    _chargeReadyAnim.Draw(spriteBatch, new Vector2(drawPosition.X - 20, drawPosition.Y +8));
                }
            }
        }
        /// <summary>
        /// Updates the player. This supercedes the Person's update so that the melee hitTarget's location is set - it needs to be pathed correctly between frames
        /// </summary>
        /// <param name="gameTime">Time since the last frame in milliseconds.</param>
        /// <param name="_projectileManager">The ProjectileManager that sets the soldier's projectile.</param>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            // The grace timer is only started once; after it expires it is never restarted here,
            // so damage stays enabled.
            if((!_damHack.Running) && (!_damHack.Expired)){
                _damHack.Start();
            }
            // The melee box sits 50 units ahead of the body in the facing direction and 15 above
            // centre, placed after the base update so it matches the body's position for this
            // frame.
            if (_flipSprite)
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X - 50f, _personBody.Position.Y - 15f);
            }
            else
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X + 50f, _personBody.Position.Y - 15f);
            }
            // Both movement flags are set back to true on every call, so anything that blocks a
            // direction has to clear them again each frame.
            _canMoveLeft = true;
            _canMoveRight = true;
            // These two timers are only advanced here.
            _climbUpTimer.Update(gameTime);
            _smallKnockTimer.Update(gameTime);
            if (_specialEnergy < 100f)
            {
                // Energy regenerates by 5/256 per millisecond of frame time: at 16 ms a frame that
                // is about 0.31 per frame, or roughly 19.5 per second.
                // Energy is not clamped, so one step can push it slightly past 100.
                _specialEnergy += 5f * gameTime / 256f;
            }
            // The melee box is turned on for a charged attack unless StopAttack has marked it
            // blocked.
            if (_doingSwordChargeAttack.Running && !_meleeBlocked)
            {
                _meleeBody.Enabled = true;
            }
            if (MyHoldable != null)
            {
                // A carried item follows the player's position every frame.
                if (MyHoldable.InHand)
                {
                    MyHoldable.Position = Position;
                }
                if (InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.Pressed)
                {
                    if (MyHoldable.InHand)
                    {
                        // Letting go: with Up held it is thrown upward, when moving faster than
                        // 100 either way it is thrown in the facing direction, otherwise it is
                        // dropped; in every case the player drops the reference.
                        if (InputManager.Instance.CheckButtonState("Up", Game.PINDEX) == eKeyState.Down
                            || InputManager.Instance.CheckButtonState("DUp", Game.PINDEX) == eKeyState.Down)
                        {
                            MyHoldable.ThrowUp();
                        }
                        else if (_personBody.LinearVelocity.X > 100f || _personBody.LinearVelocity.X < -100)
                        {
                            MyHoldable.Throw(_flipSprite);
                        }
                        else
                        {
                            MyHoldable.Drop();
                        }
                        MyHoldable = null;
                    }
                    else if (_onGround){
                        AudioManager.Instance.PlaySound("WeaponSounds", "coin_drop",
                        new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                        MyHoldable.InHand = true;
                    }
                }
            }

            // This overwrites whatever OnDropCollision or OnDropCollisionEnd set, so their value
            // only holds until the next Update reaches this line.
            if (Position.Y > DropLimit)
            {
                _canDrop = false;
            }
            else
            {
                _canDrop = true;
            }
            // Speed is limited last, after every impulse and velocity change this frame.
            LimitSpeed();
        }
        /// <summary>
        /// Applies force to the soldier to move them left.
        /// </summary>
        /// <param name="gameTime">Time since the last frame in milliseconds.</param>
        protected override void _moveLeft(float gameTime)
        {
            // Facing turns left even when movement is blocked or the player is thrown, because
            // _flipSprite is set after this block regardless.
            if (_canMoveLeft && !_thrownTimer.Running)
            {
                if (Hanging)
                {
                    // While hanging, movement stops 25 units inside the ledge's left edge; e.g.
                    // with a left limit of 200, force is applied only while X is above 225.
                    if (_personBody.Position.X - 25 > _sidleLimit.X)
                    {
                        // Moving the other way, force is always applied so the player turns around
                        // quickly; otherwise force only applies below the speed cap.
                        if (_personBody.LinearVelocity.X > 0f)
                        {
                            _personBody.ApplyForce(new Vector2(-500f * gameTime, 0f));
                        }
                        else
                        {
                            // Hanging speed is capped at half the move speed, 250 with the
                            // constructor's 500.
                            if (_personBody.LinearVelocity.X > (_maxMoveSpeed/2) * -1)
                            {
                                _personBody.ApplyForce(new Vector2(-500f * gameTime, 0f));
                            }
                        }
                    }
                    else
                    {
                        _personBody.LinearVelocity = Vector2.Zero;
                    }
                }
                else
                {
                    // During a jump the full 500 cap and the 1500 push apply; the 750 push is used
                    // to brake while still moving right.
                    if (_jumpTimer.Running)
                    {
                        if (_personBody.LinearVelocity.X > 0f)
                        {
                            _personBody.ApplyForce(new Vector2(-750f * gameTime, 0f));
                        }
                        else
                        {
                            if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                            {
                                _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0f));
                            }
                        }
                    }
                    else
                    {
                        if (!Hanging && !_jumpTimer.Running && _onGround)
                        {
                            if (_personBody.LinearVelocity.X > 0f)
                            {
                                _personBody.ApplyForce(new Vector2(-750f * gameTime, 0f));
                            }
                            else
                            {
                                if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                                {
                                    _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0f));
                                }
                            }
                        }
                        else
                        {
                            // Falling without a jump keeps the 1500 push but caps speed at 250,
                            // which limits steering in mid-air.
                            if (!Hanging && !_jumpTimer.Running && !_onGround)
                            {
                                if (_personBody.LinearVelocity.X > 0f)
                                {
                                    _personBody.ApplyForce(new Vector2(-750f * gameTime, 0f));
                                }
                                else
                                {
                                    if (_personBody.LinearVelocity.X > (_maxMoveSpeed / 2)*-1)
                                    {
                                        _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0f));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            _flipSprite = true;
        }
        /// <summary>
        /// Applies force to the soldier to move them right.
        /// </summary>
        /// <param name="gameTime">Time since the last frame in milliseconds.</param>
        protected override void _moveRight(float gameTime)
        {
            if (_canMoveRight && !_thrownTimer.Running)
            {
                if (Hanging)
                {
                    // Mirror of _moveLeft: while hanging, movement stops 25 units inside the
                    // ledge's right edge held in _sidleLimit.Y.
                    if (_personBody.Position.X + 25 < _sidleLimit.Y)
                    {
                        if (_personBody.LinearVelocity.X < 0f)
                        {
                            _personBody.ApplyForce(new Vector2(500f * gameTime, 0f));
                        }
                        else
                        {
                            if (_personBody.LinearVelocity.X < _maxMoveSpeed / 2)
                            {
                                _personBody.ApplyForce(new Vector2(500f * gameTime, 0f));
                            }
                        }
                    }
                    else
                    {
                        _personBody.LinearVelocity = Vector2.Zero;
                    }
                }
                else
                {
                    // During a jump rightward speed is capped at _maxMoveSpeed with a 1500 push,
                    // and 750 brakes leftward motion.
                    if (_jumpTimer.Running)
                    {
                        if (_personBody.LinearVelocity.X < 0f)
                        {
                            _personBody.ApplyForce(new Vector2(750f * gameTime, 0f));
                        }
                        else
                        {
                            if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                            {
                                _personBody.ApplyForce(new Vector2(1500f * gameTime, 0f));
                            }
                        }
                    }
                    else
                    {
                        if (!Hanging && !_jumpTimer.Running && _onGround)
                        {
                            if (_personBody.LinearVelocity.X < 0f)
                            {
                                _personBody.ApplyForce(new Vector2(750f * gameTime, 0f));
                            }
                            else
                            {
                                if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                                {
                                    _personBody.ApplyForce(new Vector2(1500f * gameTime, 0f));
                                }
                            }
                        }
                        else
                        {
                            // Falling without a jump caps rightward speed at half, as on the left.
                            if (!Hanging && !_jumpTimer.Running && !_onGround)
                            {
                                if (_personBody.LinearVelocity.X < 0f)
                                {
                                    _personBody.ApplyForce(new Vector2(750f * gameTime, 0f));
                                }
                                else
                                {
                                    if (_personBody.LinearVelocity.X < _maxMoveSpeed / 2)
                                    {
                                        _personBody.ApplyForce(new Vector2(1500f * gameTime, 0f));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Set after the movement block, so facing turns right even when the move was refused.
            _flipSprite = false;
        }
        /// <summary>
        /// Manages complete cessation of soldier velocity.
        /// </summary>
        /// <param name="gameTime">Time since the last frame in milliseconds.</param>
        protected override void _moveStop(float gameTime)
        {
            // The base stop runs first; on a ledge the body is then stopped dead when within 50
            // units of the edge it faces, so it does not slide off the ledge's extent.
            base._moveStop(gameTime);
            if (Hanging)
            {
                if ((_personBody.Position.X - 50 < _sidleLimit.X) && _flipSprite
                || (_personBody.Position.X + 50 > _sidleLimit.Y) && !_flipSprite)
                {
                    _personBody.LinearVelocity = Vector2.Zero;
                }
            }
        }
        /// <summary>
        /// Detects if a platform can be dropped through
        /// </summary>
        /// <param name="g1">The grabbing hand geometry.</param>
        /// <param name="g2">The hanged block geometry.</param>
        /// <param name="contactList">The list of all contacts between the hand geometry and other colliding geometries</param>
        /// <returns></returns>
        protected virtual bool OnDropCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            // Touching a platform tagged "dropblock" with the climb sensor forbids dropping;
            // OnHandCollision also refuses to grab such a platform.
            if ((string)g2.Tag == "dropblock")
            {
                // The return below always keeps the contact active, even for tagged platforms.
                _canDrop = false;
            } return true;
        }
        /// <summary>
        /// Detects if the separation from a platform that can be dropped through
        /// </summary>
        /// <param name="g1">The grabbing hand geometry.</param>
        /// <param name="g2">The hanged block geometry.</param>
        protected virtual void OnDropCollisionEnd(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2)
        {
            // Leaving a tagged platform allows dropping again.
            if ((string)g2.Tag == "dropblock")
            {
                _canDrop = true;
            }
        }
        /// <summary>
        /// Applies damage to the soldier and knocks them away.
        /// </summary>
        protected override void _knockAway()
        {
            // The whole knock-back, including dropping the item, is skipped while _cliffHang is
            // set.
            if (!_cliffHang)
            {
                base._knockAway();
                // A carried item is thrown upward and released when the player is knocked.
                if (MyHoldable != null && MyHoldable.InHand)
                {
                    MyHoldable.ThrowUp();
                    MyHoldable.InHand = false;
                    MyHoldable = null;
                }
                // Any climb in progress is cancelled so the upward push stops.
                _climbUpTimer.Stop();
            }
        }
        /// <summary>
        /// Manages melee completion.
        /// </summary>
        public void StopAttack()
        {
            // Once set, Update no longer enables the melee box for a charged attack and
            // DamageObject reports false, until _ChargedSwordAttack clears it.
            _meleeBlocked = true;
        }
        /// <summary>
        /// Checks if the soldier's melee attack is active and not blocked.
        /// </summary>
        public bool DamageObject()
        {
            // Reports an active hit only while the melee box is enabled and the attack hasn't been
            // marked blocked.
            if (_meleeBody.Enabled && !_meleeBlocked)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Manages soldier attacks colliding with other geometry.
        /// </summary>
        /// <param name="g1">The melee geometry.</param>
        /// <param name="g2">The geometry that the melee is colliding with.</param>
        /// <param name="contactList">The list of all contacts between the melee geometry and other colliding geometries</param>
        /// <returns></returns>
        protected override bool MeleeCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            // Delegates unchanged to the base handler.
            return base.MeleeCollision(g1, g2, contactList);
        }
        /// <summary>
        /// Manages when collisions will not correct horizontal movement.
        /// </summary>
        private void LimitSpeed()
        {
            // Any component beyond 1000 in either direction is reset to 500 with the same sign
            // rather than clamped to 1000, e.g. a fall speed of 1200 becomes 500, while 900 is
            // left alone.
            if (_personBody.LinearVelocity.Y > 1000f)
            {
                _personBody.LinearVelocity = new Vector2(_personBody.LinearVelocity.X, 500f);
            }
            if (_personBody.LinearVelocity.Y < -1000f)
            {
                _personBody.LinearVelocity = new Vector2(_personBody.LinearVelocity.X, -500f);
            }
            if (_personBody.LinearVelocity.X > 1000f)
            {
                _personBody.LinearVelocity = new Vector2(500f, _personBody.LinearVelocity.Y);
            }
            if (_personBody.LinearVelocity.X < -1000f)
            {
                _personBody.LinearVelocity = new Vector2(-500f, _personBody.LinearVelocity.Y);
            }
        }
        /// <summary>
        /// Damages player from spike trap.
        /// </summary>
        public void SpikeDamage()
        {
            // Spike damage ignores the grace timer, thrown state and blocking, and always costs
            // one health with a 5000 knock value.
            _health -= 1;
            Game.checkTrapDamage = true;
            _knockAwayVeloc = 5000;
            _knockAway();
            AudioManager.Instance.PlaySound("PeopleSounds", "projectile_hit",
                new Vector3(Position.X, Position.Y, 0));
        }
        /// <summary>
        /// Damages player from bear trap.
        /// </summary>
        public void BearTrapDamage()
        {
            _health -= 1;
            Game.checkTrapDamage = true;
            // A bear trap knocks with a value of 0 rather than the 5000 used by other traps.
            _knockAwayVeloc = 0;
            _knockAway();
            AudioManager.Instance.PlaySound("PeopleSounds", "projectile_hit",
                new Vector3(Position.X, Position.Y, 0));
        }
        /// <summary>
        /// Damages player from axe.
        /// </summary>
        public void AxeDamage(bool flip)
        {
            // Axe hits are ignored while thrown; the caller chooses the knock direction through
            // flip.
            if (!_thrown)
            {
                _flipKnock = flip;
                _health -= 1;
                Game.checkTrapDamage = true;
                _knockAwayVeloc = 5000;
                _knockAway();
                AudioManager.Instance.PlaySound("PeopleSounds", "projectile_hit",
                    new Vector3(Position.X, Position.Y, 0));
            }
        }
        /// <summary>
        /// Hook for attacks made in the air; does nothing by default.
        /// </summary>
        /// <param name="_projectileManager"></param>
        protected virtual void _airAttack(ProjectilesManager _projectileManager)
        {
        }
        /// <summary>
        /// After the base reset, the hang is cleared and energy refilled to 100; timers and combo
        /// count are left as they are here.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            Hanging = false;
            _specialEnergy = 100f;
        }
    }
}
