/*
 * An enemy boss that chooses each update whether to chase or attack, based on where the player
 * stands relative to it, and that teleports after a knockback. Update runs the base Person update,
 * then _decideAttack sets _myState and _myAttack, which the overridden _move and _attack read.
 * Timers created in the constructor gate most actions: while an attack, stun or vanish timer runs,
 * _canMove keeps the boss still, and _attackCooler and _rangedCooloff space attacks apart.
 * DamageCollision counts hits, and every second hit knocks the boss away and starts _moveSpot.
 * When _moveSpot expires the vanish starts, and when the vanish ends the boss jumps to the next
 * entry of _locations.
 */
using FarseerGames.FarseerPhysics.Collisions;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Soldier.Bosses
{
    class FireBoss : Person
    {
        /// <summary>
        /// Kind of attack picked by _decideAttack; NONE always goes with the CHASE state.
        /// </summary>
        enum Attack
        {
            SLASH,
            BALL,
            LIGHNING,
            NONE
        }
        /// <summary>
        /// Set from outside this class; _decideAttack, _move and _attack all compare it with
        /// Position to aim and to choose range.
        /// </summary>
        public Vector2 PlayerPosition;
        /// <summary>
        /// Only CHASE and ATTACK are assigned here, and _decideAttack rewrites it every update
        /// unless the boss is vanishing or CanAttack is false.
        /// </summary>
        private State _myState;
        private Attack _myAttack;
        private Animation _swordSlashAnim2;
        private Animation _ballAttackAnim;
        private Animation _fireAttackAnim;
        private Animation _laughAnim;
        private Animation _stunAnim;
        private Animation _vanishAnim;
        private Timer _ballAttackTimer;
        private Timer _lightningAttackTimer;
        private Timer _rangedCooloff;
        private Timer _stunTimer;
        private Timer _attackCooler;
        private Timer _moveSpot;
        private Timer _vanishTimer;
        /// <summary>
        /// Hits since the last knockback; DamageCollision resets it to 0 when it reaches 2.
        /// </summary>
        private int _stunCount;
        /// <summary>
        /// Update moves both squares to follow the hit body and the melee body; AttackBox is made
        /// fully transparent (alpha 0) whenever no melee is running.
        /// </summary>
        public DrawableSquare Hitbox;
        public DrawableSquare AttackBox;
        /// <summary>
        /// Cleared at the end of every Update, so a true value set from outside lasts only until
        /// the next update.
        /// </summary>
        public bool GiveHealth;
        /// <summary>
        /// -1 means no teleport has happened yet, and chasing then uses the fixed range -200..1700;
        /// otherwise it indexes both _locations and _bounds.
        /// </summary>
        private int _nextLocation = -1;
        /// <summary>
        /// Spots the boss is placed at, in order, each time a vanish ends.
        /// </summary>
        private Vector2[] _locations;
        /// <summary>
        /// Chase limits paired by index with _locations: X is the left limit and Y the right limit,
        /// so entry 1 lets the boss walk between -250 and 1700.
        /// </summary>
        private Vector2[] _bounds;
        /// <summary>
        /// While false, no attack decision is made and _move keeps the boss stopped.
        /// </summary>
        public bool CanAttack;

        public FireBoss(PhysicsManager _phys)
            : base(_phys)
        {
            // The sheet must be registered under this key before InitAnimations fetches it by the
            // same name.
            AssetManager.Instance.AddTexture("Content/Art/Bosses/fire_sheet", "fire_sheet");
            InitAnimations("fire_sheet");
            _health = 10;
            _personBody.Enabled = true;
            _personBody.IgnoreGravity = false;
            //Collisions
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            // Hit geometry collides with categories 3, 4, 5 and 15 at this point; the mask is
            // assigned again further down.
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;
            _canMoveLeft = true;
            _canMoveRight = true;
            //Melee
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, 0.1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40, 40);
            // Detection only: overlaps raise MeleeCollision but cause no physical push.
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += new CollisionEventHandler(MeleeCollision);
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            // This later assignment replaces the earlier mask, so the hit geometry ends up
            // colliding with categories 4, 15 and 16.
            _personHitGeom.CollidesWith = CollisionCategory.Cat4 | CollisionCategory.Cat15 | CollisionCategory.Cat16;
            _personHitGeom.Body.Position = Position;
            // The sword swing and the animation that _setAnimation ties to it last while this
            // timer runs.
            _meleeTimer.RunTime = 400;
            _maxMoveSpeed = 250;
            // Each timer gates one behaviour: the lightning and ball timers lock movement while
            // their attack plays, _rangedCooloff keeps ranged choices 2500 apart, _attackCooler is
            // started by each melee swing and blocks every attack while running, _moveSpot delays
            // the vanish after a knockback, and _vanishTimer sets how long the vanish lasts.
            _lightningAttackTimer = _timerManager.AddTimer("", 1000, false);
            _ballAttackTimer = _timerManager.AddTimer("", 1000, false);
            _rangedCooloff = _timerManager.AddTimer("", 2500, false);
            _stunTimer = _timerManager.AddTimer("", 1000, false);
            _attackCooler = _timerManager.AddTimer("", 1000, false);
            _moveSpot = _timerManager.AddTimer("", 1000, false);
            _vanishTimer = _timerManager.AddTimer("", 500, false);
            Hitbox = new DrawableSquare(_meleeBody.Position, Vector2.One * 40);
            AttackBox = new DrawableSquare(_meleeBody.Position, new Vector2(_meleeGeom.AABB.Width, _meleeGeom.AABB.Height));
            AttackBox.Tint = new Color(255, 0, 0, 255);
            // Four teleport spots, used in order as _nextLocation counts up from 0.
            _locations = new Vector2[4];
            _locations[0] = new Vector2(-500, 50);
            _locations[1] = new Vector2(760, 460);
            _locations[2] = new Vector2(2000, 50);
            _locations[3] = new Vector2(750, -100);
            // Each pair is the left and right X limit for chasing at the location with the same
            // index.
            _bounds = new Vector2[4];
            _bounds[0] = new Vector2(-780, -200);
            _bounds[1] = new Vector2(-250, 1700);
            _bounds[2] = new Vector2(1700, 2200);
            _bounds[3] = new Vector2(25, 1500);
        }

        /// <summary>
        /// Builds every animation from 150x125 cells of one sheet: each rectangle's Y picks the row
        /// and X picks the column, so, for example, the slash frames walk along the row at Y 125 in
        /// steps of 150.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            _swordSlashAnim = new Animation();
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _swordSlashAnim.Speed = 350;
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Center();
            // The melee sprite that _setAnimation actually uses; it has nine frames, against five
            // in _swordSlashAnim.
            _swordSlashAnim2 = new Animation();
            _swordSlashAnim2.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim2.addFrame(new Rectangle(0, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(150, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(300, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(450, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(600, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(750, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(900, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(1050, 750, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(1200, 750, 150, 125));
            _swordSlashAnim2.Speed = 350;
            _swordSlashAnim2.Loop = false;
            _swordSlashAnim2.Center();

            _ballAttackAnim = new Animation();
            _ballAttackAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _ballAttackAnim.addFrame(new Rectangle(0, 500, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _ballAttackAnim.Speed = 400;
            _ballAttackAnim.Loop = false;
            _ballAttackAnim.Center();

            _fireAttackAnim = new Animation();
            _fireAttackAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _fireAttackAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _fireAttackAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _fireAttackAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _fireAttackAnim.Speed = 200;
            _fireAttackAnim.Loop = false;
            _fireAttackAnim.Center();

            _laughAnim = new Animation();
            _laughAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _laughAnim.addFrame(new Rectangle(0, 1125, 150, 125));
            _laughAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _laughAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _laughAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _laughAnim.Speed = 200;
            _laughAnim.Loop = false;
            _laughAnim.Center();

            _stunAnim = new Animation();
            _stunAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _stunAnim.addFrame(new Rectangle(0, 1000, 150, 125));
            _stunAnim.addFrame(new Rectangle(150, 1000, 150, 125));
            _stunAnim.addFrame(new Rectangle(300, 1000, 150, 125));
            _stunAnim.addFrame(new Rectangle(450, 1000, 150, 125));
            _stunAnim.Speed = 200;
            _stunAnim.Loop = false;
            _stunAnim.Center();

            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Speed = 400;
            _runAnim.Center();

            _deathAnim = new Animation();
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _deathAnim.addFrame(new Rectangle(0, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 875, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 875, 150, 125));
            _deathAnim.Speed = 400;
            _deathAnim.Loop = false;
            _deathAnim.Center();

            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(750, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 1000, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 1000, 150, 125));
            _thrownAnim.Speed = 400;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // Frames run through cells 0, 1, 2, 1, 0, so the loop plays forward then back; these
            // are the same cells as _fireAttackAnim.
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.Center();
            _idleAnim.Loop = true;
            _idleAnim.Speed = 600;

            _vanishAnim = new Animation();
            _vanishAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // Starts with the same four cells as _laughAnim and adds three more along that row.
            _vanishAnim.addFrame(new Rectangle(0, 1125, 150, 125));
            _vanishAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _vanishAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _vanishAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _vanishAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _vanishAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _vanishAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _vanishAnim.Center();
            _vanishAnim.Loop = false;
            _vanishAnim.Speed = 500;

            // Start on the run sprite until _setAnimation picks one.
            _currentAnimation = _runAnim;
        }

        /// <summary>
        /// Picks the sprite by priority: vanish first, then stun, melee, lightning, ball, thrown,
        /// running, jumping, and idle last. The order decides ties; for example, a hit taken during
        /// a ball attack shows the stun sprite because stun is checked earlier. When health is 0 or
        /// below, death replaces whatever was picked.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if (_vanishTimer.Running)
            {
                _currentAnimation = _vanishAnim;
            }
            else
            {
                if (_stunTimer.Running)
                {
                    _currentAnimation = _stunAnim;
                }
                else if (_meleeTimer.Running)
                {
                    _currentAnimation = _swordSlashAnim2;
                }
                else if (_lightningAttackTimer.Running)
                {
                    _currentAnimation = _fireAttackAnim;
                }
                else if (_ballAttackTimer.Running)
                {
                    _currentAnimation = _ballAttackAnim;
                }
                else if (_thrownTimer.Running)
                {
                    _currentAnimation = _thrownAnim;
                }
                else if (_personBody.LinearVelocity.X > 15 || _personBody.LinearVelocity.X < -15)
                {
                    _currentAnimation = _runAnim;
                }
                else if (_jumpTimer.Running)
                {
                    _currentAnimation = _jumpAnim;
                }
                else
                {
                    _currentAnimation = _idleAnim;
                }
            }
            if (_health <= 0)
            {
                _currentAnimation = _deathAnim;
            }
            // Applied after the choice so that every animation faces the same way.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        protected override void _move(float gameTime)
        {
            // The melee probe sits 40 to the facing side and 15 up on every move, so a swing
            // always lands in front; with _flipSprite true the boss faces lower X and the probe is
            // at X-40.
            if (_flipSprite)
                _meleeBody.Position = new Vector2(_personBody.Position.X - 40, _personBody.Position.Y - 15);
            else
                _meleeBody.Position = new Vector2(_personBody.Position.X + 40, _personBody.Position.Y - 15);
            // The boss moves only when chasing, allowed to attack, and not locked by an attack,
            // stun or vanish timer; in every other case it stops.
            if (_myState == State.CHASE && _canMove() && CanAttack == true)
            {
                if (_nextLocation == -1)
                {
                    // Before any teleport, the boss walks toward the player only when the player
                    // is more than 25 away and the boss is inside -200..1700. For example, with
                    // the player at 300 and the boss at 400 it moves left; with the boss at 310 it
                    // stops.
                    if (PlayerPosition.X < Position.X - 25 && Position.X > -200)
                        _moveLeft(gameTime);
                    else if (PlayerPosition.X > Position.X + 25 && Position.X < 1700)
                        _moveRight(gameTime);
                    else
                        _moveStop(gameTime);
                }
                else
                {
                    // The same rule, with limits taken from _bounds for the current location; for
                    // example, at location 0 the boss cannot walk left of -780 or right of -200.
                    if (PlayerPosition.X < Position.X - 25 && Position.X > _bounds[_nextLocation].X)
                        _moveLeft(gameTime);
                    else if (PlayerPosition.X > Position.X + 25 && Position.X < _bounds[_nextLocation].Y)
                        _moveRight(gameTime);
                    else
                        _moveStop(gameTime);
                }
            }
            else
            {
                _moveStop(gameTime);
            }
        }

        /// <summary>
        /// Only a player within 50 vertically can be attacked. Within 150 horizontally the boss
        /// slashes. Between 250 and 400 away, if the ranged cooldown is idle, it attacks unless
        /// _ranGen.Next(100) returns 20 or less: beyond 300 it throws a ball, otherwise it uses
        /// lightning. Every other case chases. For example, a player 350 to the right gets a ball,
        /// 270 gets lightning, and 200 gets a chase.
        /// </summary>
        private void _decideAttack()
        {
            if (PlayerPosition.Y > Position.Y - 50 && PlayerPosition.Y < Position.Y + 50)
            {
                if (PlayerPosition.X > Position.X - 150 && PlayerPosition.X < Position.X + 150)
                {
                    _myState = State.ATTACK;
                    _myAttack = Attack.SLASH;
                }
                else
                {
                    if (_rangedCooloff.Running == false &&
                        ((PlayerPosition.X > Position.X + 250 && PlayerPosition.X < Position.X + 400) ||
                        (PlayerPosition.X < Position.X - 250 && PlayerPosition.X > Position.X - 400)))
                    {
                        // The cooldown starts before the roll, so a roll that falls back to
                        // chasing also blocks ranged choices until _rangedCooloff finishes.
                        _rangedCooloff.Start();
                        if (_ranGen.Next(100) > 20)
                        {
                            if (PlayerPosition.X > Position.X + 300 || PlayerPosition.X < Position.X - 300)
                            {
                                _myState = State.ATTACK;
                                _myAttack = Attack.BALL;
                            }
                            else
                            {
                                _myState = State.ATTACK;
                                _myAttack = Attack.LIGHNING;
                            }
                        }
                        else
                        {
                            _myState = State.CHASE;
                            _myAttack = Attack.NONE;
                        }
                    }
                    else
                    {
                        _myState = State.CHASE;
                        _myAttack = Attack.NONE;
                    }
                }
            }
            else
            {
                _myState = State.CHASE;
                _myAttack = Attack.NONE;
            }
        }

        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            // Attacks only when in ATTACK state, on the ground, not stunned and outside the melee
            // cooldown. Each attack type also waits for its own timer, so an attack that is still
            // running is not restarted. The boss turns toward the player first, and keeps its
            // facing when their X values are equal.
            if (_myState == State.ATTACK)
            {
                if (_stunTimer.Running == false && _onGround == true && _attackCooler.Running == false)
                {
                    if (_myAttack == Attack.SLASH && _meleeTimer.Running == false)
                    {
                        if (PlayerPosition.X < Position.X)
                            _flipSprite = true;
                        else if (PlayerPosition.X > Position.X)
                            _flipSprite = false;
                        _melee();
                    }
                    if (_myAttack == Attack.LIGHNING && _lightningAttackTimer.Running == false)
                    {
                        if (PlayerPosition.X < Position.X)
                            _flipSprite = true;
                        else if (PlayerPosition.X > Position.X)
                            _flipSprite = false;
                        _fireAttack(_projectileManager);
                    }
                    if (_myAttack == Attack.BALL && _ballAttackTimer.Running == false)
                    {
                        if (PlayerPosition.X < Position.X)
                            _flipSprite = true;
                        else if (PlayerPosition.X > Position.X)
                            _flipSprite = false;
                        _ballAttack(_projectileManager);
                    }
                    // The base attack logic runs whenever the outer checks pass, whether or not a
                    // new attack started above.
                    base._attack(gameTime, _projectileManager);
                }
            }
        }

        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Hits are ignored completely while vanishing.
            if (_vanishTimer.Running == false)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0));
                // Shared static fields on Game receive the hit flag and the hit position.
                Game.SHOWHIT = true;
                Game.SHOWHITLOC = Position;
                // Each hit restarts the stun and its sprite and removes one health point.
                _stunTimer.Start();
                _stunCount++;
                _stunAnim.CurrentFrame = 0;
                _health--;
                // On the second hit, the stun is cut short and the boss is knocked away instead;
                // _moveSpot then counts down to the teleport in Update.
                if (_stunCount >= 2)
                {
                    // The knock direction is set opposite to the boss's current facing.
                    _flipKnock = !_flipSprite;
                    _stunCount = 0;
                    _stunTimer.Reset();
                    _knockAway();
                    _moveSpot.Start();
                }
            }
            // Returns true in both branches, which lets the physics engine process the contact.
            return true;
        }

        protected override bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Accepts every melee contact without any reaction of its own.
            return true;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // Base update first, then this class's decisions and syncing.
            base.Update(gameTime, _projectileManager);
            // Decisions pause during a vanish, so state and attack stay unchanged until the boss
            // reappears.
            if (!_vanishTimer.Running && CanAttack == true) _decideAttack();
            _personHitGeom.Body.Position = Position;
            Hitbox.Position = _personHitBody.Position;
            AttackBox.Position = _meleeBody.Position;
            if (_meleeTimer.Running == false)
            {
                AttackBox.Tint = new Color(255, 0, 0, 0);
            }
            else
            {
                AttackBox.Tint = new Color(255, 0, 0, 255);
            }
            // Once a knockback's _moveSpot expires, and the boss is not being thrown and is still
            // alive, the vanish begins. _moveSpot is reset so this runs only once per knockback.
            // Sounds play, the vanish sprite restarts, and a fire with zero velocity is left 10 to
            // the facing side and 25 down.
            if (_moveSpot.Expired && _thrownTimer.Running == false && _health > 0)
            {
                _moveSpot.Reset();
                _vanishTimer.Start();
                AudioManager.Instance.PlaySound("PeopleSounds","boss_laugh_small", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                AudioManager.Instance.PlaySound("WeaponSounds","fireball_crate_ignite", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _vanishAnim.CurrentFrame = 0;
                if (_flipSprite == false)
                {
                    _projectileManager.AddFire(new Vector2(Position.X + 10, Position.Y + 25), _flipSprite, new Vector2(0,0));
                }
                else
                {
                    _projectileManager.AddFire(new Vector2(Position.X - 10, Position.Y + 25), _flipSprite, new Vector2(0, 0));
                }
            }
            // When the vanish ends the boss advances one location; from -1, the first vanish
            // places it at (-500, 50), and chasing is then limited to -780..-200 by _bounds[0].
            if (_vanishTimer.Expired)
            {
                _nextLocation++;
                _vanishTimer.Reset();
                Position = _locations[_nextLocation];
            }
            if (GiveHealth) GiveHealth = false;
        }

        /// <summary>
        /// Adds to the base swing: restarts the slash sprite and starts the cooler, which blocks
        /// every attack in _attack while it runs.
        /// </summary>
        protected override void _melee()
        {
            base._melee();
            _swordSlashAnim2.CurrentFrame = 0;
            _attackCooler.Start();
        }

        /// <summary>
        /// Launches a fireball from the boss's centre with velocity 6000 along its facing; while
        /// _ballAttackTimer runs, the boss stays still and shows the ball sprite.
        /// </summary>
        private void _ballAttack(ProjectilesManager _projectileManager)
        {
            AudioManager.Instance.PlaySound("WeaponSounds", "fireball_crate_ignite", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _ballAttackTimer.Start();
            _ballAttackAnim.CurrentFrame = 0;
            if (_flipSprite == false)
            {
                _projectileManager.AddFireBall(Position, false, new Vector2(6000, 0));
            }
            else
            {
                _projectileManager.AddFireBall(Position, true, new Vector2(-6000, 0));
            }
        }

        /// <summary>
        /// Spawns fire 100 to the facing side and 25 down, moving at 1500 along the facing;
        /// _lightningAttackTimer then locks movement and holds the fire sprite.
        /// </summary>
        private void _fireAttack(ProjectilesManager _projectileManager)
        {
            _meleeBlocked = false;
            AudioManager.Instance.PlaySound("PeopleSounds", "fire_wave", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _fireAttackAnim.CurrentFrame = 0;
            _lightningAttackTimer.Start();
            if (_flipSprite == false)
            {
                _projectileManager.AddFire(new Vector2(Position.X + 100, Position.Y + 25), _flipSprite, new Vector2(1500, 0));
            }
            else
            {
                _projectileManager.AddFire(new Vector2(Position.X - 100, Position.Y + 25), _flipSprite, new Vector2(-1500, 0));
            }
        }

        /// <summary>
        /// True only when none of the five action timers is running; _move needs this to let the
        /// boss chase.
        /// </summary>
        private bool _canMove()
        {
            if (_meleeTimer.Running == false && _lightningAttackTimer.Running == false && _ballAttackTimer.Running == false &&  _stunTimer.Running == false && _vanishTimer.Running == false)
                return true;
            return false;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            base.Draw(spriteBatch, drawPosition);
        }

        /// <summary>
        /// Restores the fight's start: full health, no teleport yet (so the fixed chase limits
        /// apply again), no stored hits, and the vanish and move timers stopped.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _health = 10;
            _nextLocation = -1;
            DropShadow.Tint = Color.Black;
            _stunCount = 0;
            _vanishTimer.Reset();
            _moveSpot.Reset();
        }
    }
}
