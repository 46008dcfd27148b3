/*
 * A boss enemy built on Person that picks its attacks from its horizontal distance to
 * PlayerPosition, chases inside a range, and relocates after repeated hits. Each Update runs the
 * base update, then calls _decideAttack to set _myState and _myAttack, which the _move and _attack
 * overrides read. Timers started by the attacks, stuns and vanishes gate nearly every decision.
 * _setAnimation and _canMove read those timers' Running flags to tell what the boss is doing.
 * Every third hit knocks the boss away and starts _moveSpot. When _moveSpot expires a vanish
 * plays, then the boss jumps to the next entry of _locations and chases within the matching
 * _bounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow.Kapow2D;
using Kapow;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
namespace Soldier.Bosses
{
    class PoisonBoss:Person
    {
        #region VARIABLES

        #region ENUMERATIONS
        /// <summary>
        /// The kind of attack chosen by _decideAttack. NONE always goes with State.CHASE, and the
        /// other three go with State.ATTACK.
        /// </summary>
        private enum Attack
        {
            SLASH,
            BALL,
            LIGHNING,
            NONE
        }
        #endregion

        #region ANIMATIONS
        private Animation _swordSlashAnim2;
        private Animation _ballAttackAnim;
        private Animation _lightningAttackAnim;
        private Animation _laughAnim;
        private Animation _stunAnim;
        private Animation _vanishAnim;
        #endregion 

        #region TIMERS
        /// <summary>
        /// Each timer is created in the constructor. Their Running flags are the only record of
        /// which action is in progress, and _setAnimation tests them in a fixed priority order.
        /// </summary>
        private Timer _ballAttackTimer;
        private Timer _lightningAttackTimer;
        private Timer _rangedCooloff;
        private Timer _stunTimer;
        private Timer _attackCooler;
        private Timer _moveSpot;
        private Timer _vanishTimer;
        #endregion

        /// <summary>
        /// Written only by _decideAttack. It is read by _move, to allow chasing, and by _attack, to
        /// allow an attack.
        /// </summary>
        private State _myState;
        private Attack _myAttack;
        /// <summary>
        /// This class only reads the value and never writes it, so the owner must keep it current
        /// for the distance tests to make sense.
        /// </summary>
        public Vector2 PlayerPosition;
        //lets us know how many times this boss has been stunned.
        private int _stunCount;

        /// <summary>
        /// Drawable squares that Update moves every frame onto the hit body and the melee body.
        /// AttackBox is fully transparent except while the melee timer runs.
        /// </summary>
        public DrawableSquare Hitbox;
        public DrawableSquare AttackBox;

        /// <summary>
        /// Points the boss is moved to when a vanish finishes, taken in order by _nextLocation.
        /// </summary>
        private Vector2[] _locations;
        /// <summary>
        /// One pair per entry of _locations: X is the left limit and Y is the right limit of the
        /// boss's position while it chases from that location.
        /// </summary>
        private Vector2[] _bounds;
        /// <summary>
        /// While false, Update skips _decideAttack and _move stops the boss every frame.
        /// </summary>
        public bool CanAttack;
        /// <summary>
        /// Created with new Timer rather than through _timerManager, so Update advances it itself.
        /// It is started each time a vanish begins.
        /// </summary>
        public Timer Immune;
        /// <summary>
        /// -1 means the boss has not vanished yet, and _move then uses the fixed range -200 to
        /// 1200. Each finished vanish adds one, then uses it to index both _locations and _bounds.
        /// </summary>
        public int _nextLocation = -1;
        #endregion

        #region INTIALIZATION

        /// <summary>
        /// Starts the boss with 15 health. It sets up gravity and collision on the person body and
        /// builds a separate melee body, then creates the timers, debug boxes and location tables.
        /// </summary>
        public PoisonBoss(PhysicsManager _phys):base(_phys )
        {
            #region TEXTURES
            AssetManager.Instance.AddTexture("Content/Art/Bosses/poison_sheet", "poison_sheet");
            InitAnimations("poison_sheet");
            #endregion

            #region VARIABLES
            _health = 15;
            _personBody.Enabled = true;
            _personBody.IgnoreGravity = false;
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;
            _canMoveLeft = true;
            _canMoveRight = true;

            // The melee area is its own 40 by 40 rectangle body. With collision response off it
            // only reports contacts through MeleeCollision, and it starts disabled.
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40f, 40f, .1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40f, 40f);
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += MeleeCollision;
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            // These assignments replace the ones made a few lines above. The hit geom therefore
            // ends up colliding with Cat4, Cat15 and Cat16 rather than Cat3 and Cat5.
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat4 | CollisionCategory.Cat15 | CollisionCategory.Cat16;
            _personHitGeom.Body.Position = Position;

            _meleeTimer.RunTime = 400f;
            _maxMoveSpeed = 250f;

            // The durations set how long each action blocks movement and further attacks.
            // _rangedCooloff at 2500 keeps _decideAttack from choosing another ranged attack until
            // it ends.
            _lightningAttackTimer = _timerManager.AddTimer("", 1000f,false);
            _ballAttackTimer = _timerManager.AddTimer("", 1000f, false);
            _rangedCooloff = _timerManager.AddTimer("", 2500f,false);
            _stunTimer = _timerManager.AddTimer("", 1000f, false);
            _attackCooler = _timerManager.AddTimer("", 1000f, false);
            _moveSpot = _timerManager.AddTimer("", 1000f, false);
            _vanishTimer = _timerManager.AddTimer("", 500f, false);
            #endregion

            

            #region COLLISION HELPERS

            Hitbox = new DrawableSquare(_meleeBody.Position, Vector2.One * 40);
            AttackBox = new DrawableSquare(_meleeBody.Position, new Vector2(_meleeGeom.AABB.Width, _meleeGeom.AABB.Height));
            AttackBox.Tint = new Color(255, 0, 0,255);

            #endregion

            #region LOCATIONS

            _locations = new Vector2[4];
            _locations[0] = new Vector2(-120, 170);
            _locations[1] = new Vector2(1150, -170);
            _locations[2] = new Vector2(360, -240);
            _locations[3] = new Vector2(190, -740);

            // Example: after the first vanish _nextLocation is 0, so the boss is placed at (-120,
            // 170). It then chases only while its X is above -430 when moving left, or below 180
            // when moving right.
            _bounds = new Vector2[4];
            _bounds[0] = new Vector2(-430, 180);
            _bounds[1] = new Vector2(830, 1400);
            _bounds[2] = new Vector2(36, 680);
            _bounds[3] = new Vector2(-560, 990);

            #endregion

            Immune = new Timer("", 2500f, false);
        }

        /// <summary>
        /// Every frame is a 150 by 125 cell of the same sheet, and the Y offset selects the row.
        /// The melee state shows _swordSlashAnim2, the eight-frame version, rather than the base
        /// _swordSlashAnim. Lightning and laugh use the same row, but only lightning loops. Death
        /// and thrown use identical frames.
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
            _swordSlashAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _swordSlashAnim.Speed = 350;
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Center();

            _swordSlashAnim2 = new Animation();
            _swordSlashAnim2.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim2.addFrame(new Rectangle(0, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(150, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(300, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(450, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(600, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(750, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(900, 125, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(1050, 125, 150, 125));
            _swordSlashAnim2.Speed = 250;
            _swordSlashAnim2.Loop = false;
            _swordSlashAnim2.Center();

            _ballAttackAnim = new Animation();
            _ballAttackAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _ballAttackAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _ballAttackAnim.Speed = 200;
            _ballAttackAnim.Loop = false;
            _ballAttackAnim.Center();


            _lightningAttackAnim = new Animation();
            _lightningAttackAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _lightningAttackAnim.addFrame(new Rectangle(0, 1000, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(150, 1000, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(300, 1000, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(450, 1000, 150, 125));
            _lightningAttackAnim.Speed = 200;
            _lightningAttackAnim.Loop = true;
            _lightningAttackAnim.Center();

            _laughAnim = new Animation();
            _laughAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _laughAnim.addFrame(new Rectangle(0, 1000, 150, 125));
            _laughAnim.addFrame(new Rectangle(150, 1000, 150, 125));
            _laughAnim.addFrame(new Rectangle(300, 1000, 150, 125));
            _laughAnim.addFrame(new Rectangle(450, 1000, 150, 125));
            _laughAnim.Speed = 200;
            _laughAnim.Loop = false;
            _laughAnim.Center();

            _stunAnim = new Animation();
            _stunAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _stunAnim.addFrame(new Rectangle(0, 1250, 150, 125));
            _stunAnim.addFrame(new Rectangle(150, 1250, 150, 125));
            _stunAnim.addFrame(new Rectangle(300, 1250, 150, 125));
            _stunAnim.addFrame(new Rectangle(450, 1250, 150, 125));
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
            _deathAnim.addFrame(new Rectangle(0, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 1125, 150, 125));
            _deathAnim.Speed = 400;
            _deathAnim.Loop = false;
            _deathAnim.Center();

            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(0, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 1125, 150, 125));
            _thrownAnim.Speed = 400;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(900, 1500, 150, 125));
            _idleAnim.Center();
            _idleAnim.Loop = true;
            _idleAnim.Speed = 600;

            _vanishAnim = new Animation();
            _vanishAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _vanishAnim.addFrame(new Rectangle(0, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(150, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(300, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(450, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(600, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(750, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(900, 1375, 150, 125));
            _vanishAnim.Center();
            _vanishAnim.Loop = false;
            _vanishAnim.Speed = 500;

            // The run animation is the starting animation until _setAnimation chooses one.
            _currentAnimation = _runAnim;
        }

        #endregion

        #region MOTIONS

        /// <summary>
        /// Picks one animation per frame in priority order: vanish, stun, melee, lightning, ball,
        /// thrown, running, jump, then idle. Zero or lower health overrides all of them with the
        /// death animation. Facing is applied last, so whichever animation wins matches
        /// _flipSprite.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
           
                if (_vanishTimer.Running)
                {
                    _currentAnimation = _vanishAnim;
                }
                else if (_stunTimer.Running)
                {
                    _currentAnimation = _stunAnim;
                }
                else if (_meleeTimer.Running)
                {
                    _currentAnimation = _swordSlashAnim2;
                }
                else if (_lightningAttackTimer.Running)
                {
                    _currentAnimation = _lightningAttackAnim;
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

                if (_health <= 0)
                {
                    _currentAnimation = _deathAnim;
                }

                _currentAnimation.FlipHorizontal = _flipSprite;
      
        }

        /// <summary>
        /// The melee body is moved every frame, even when the boss is stopped, to 40 units ahead on
        /// the facing side and 15 up. This way the melee area always sits in front of the boss.
        /// </summary>
        protected override void _move(float gameTime)
        {
            if (_flipSprite)
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X - 40, _personBody.Position.Y-15);
            }
            else
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X + 40, _personBody.Position.Y - 15);
            }

            // The boss moves only in CHASE and only while no attack, stun or vanish timer is
            // running. In every other case it is stopped each frame.
            if (_myState == State.CHASE && _canMove() && CanAttack)
            {
                if (_nextLocation == -1)
                {
                    if (PlayerPosition.X < Position.X && Position.X > -200)
                    {
                        _moveLeft(gameTime);
                    }
                    else if (PlayerPosition.X > Position.X && Position.X < 1200)
                    {
                        _moveRight(gameTime);
                    }
                    else
                        _moveStop(gameTime);
                }
                else
                {
                    // Moves toward the player only while inside the current location's limits.
                    // Example: with _nextLocation 0, X 170 and the player at X 300, 170 is below
                    // 180, so the boss moves right. At X 185 it stops even though the player is
                    // still ahead.
                    if (PlayerPosition.X < Position.X && Position.X > _bounds[_nextLocation].X)
                    {
                        _moveLeft(gameTime);
                    }
                    else if (PlayerPosition.X > Position.X && Position.X < _bounds[_nextLocation].Y)
                    {
                        _moveRight(gameTime);
                    }
                    else
                        _moveStop(gameTime);
                }
            }
            else
                _moveStop(gameTime);

            
        }

        /// <summary>
        /// Chooses by horizontal distance d to the player. If d is under 100 it slashes, whatever
        /// the cooloff. If d is over 250 and no cooloff runs, the cooloff starts and a roll
        /// follows. In every other case it chases.
        /// </summary>
        void _decideAttack()
        {
            if (PlayerPosition.X > Position.X - 100 && PlayerPosition.X < Position.X + 100)
            {
                _myState = State.ATTACK;
                _myAttack = Attack.SLASH;
            }
            else if (!_rangedCooloff.Running)
            {
                if (PlayerPosition.X > Position.X + 250 || PlayerPosition.X < Position.X - 250)
                {

                    _rangedCooloff.Start();
                    // Next(100) returns 0 to 99, so values 21 to 99 give a ranged attack, 79 in
                    // 100. The cooloff has already started either way. Example: the player is 280
                    // away, not beyond 300, so lightning is chosen. At 320 away a ball is thrown.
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
            else
            {
                _myState = State.CHASE;
                _myAttack = Attack.NONE;
            }
        }

        /// <summary>
        /// Attacks only in the ATTACK state while not stunned, on the ground and outside the
        /// _attackCooler window. Each attack first turns to face the player, and equal X keeps the
        /// current facing. Only a slash starts _attackCooler, through _melee. Ball and lightning
        /// are held back only by their own running timers and by _rangedCooloff.
        /// </summary>
        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            if (_myState == State.ATTACK && !_stunTimer.Running && _onGround && !_attackCooler.Running)
            {

                if (_myAttack == Attack.SLASH && !_meleeTimer.Running)
                {
                    if (PlayerPosition.X < Position.X)
                    {
                        _flipSprite = true;
                    }
                    else if (PlayerPosition.X > Position.X)
                    {
                        _flipSprite = false;
                    }
                    _melee();
                }
                if (_myAttack == Attack.LIGHNING && !_lightningAttackTimer.Running)
                {
                    if (PlayerPosition.X < Position.X)
                    {
                        _flipSprite = true;
                    }
                    else if (PlayerPosition.X > Position.X)
                    {
                        _flipSprite = false;
                    }
                    _lightningAttack();
                }
                if (_myAttack == Attack.BALL && !_ballAttackTimer.Running)
                {
                    if (PlayerPosition.X < Position.X)
                    {
                        _flipSprite = true;
                    }
                    else if (PlayerPosition.X > Position.X)
                    {
                        _flipSprite = false;
                    }
                    _ballAttack(_projectileManager);
                }
                // The base attack runs whenever the outer gate passes, even if no attack of this
                // class started this frame.
                base._attack(gameTime, _projectileManager);
            }
        }

        /// <summary>
        /// Hits are ignored while vanishing. Each other hit plays a sound, starts the stun, counts
        /// toward the stun total and removes one health. The third hit clears the count and cancels
        /// the stun. It knocks the boss away from the side it faces and starts _moveSpot, which
        /// later triggers a vanish in Update. The method returns true in every case, so Farseer
        /// keeps the contact.
        /// </summary>
        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (!_vanishTimer.Running)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0));
                Game.SHOWHIT = true;
                Game.SHOWHITLOC = Position;
                _stunTimer.Start();
                _stunCount++;
                _stunAnim.CurrentFrame = 0;
                _health--;
                if (_stunCount >= 3)
                {
                    _flipKnock = !_flipSprite;
                    _stunCount = 0;
                    _stunTimer.Reset();
                    _knockAway();
                    _moveSpot.Start();
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts every contact of the melee geom and changes no state.
        /// </summary>
        protected override bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            return true;
        }

        /// <summary>
        /// The base update runs first. While vanishing, or while CanAttack is false, _decideAttack
        /// is skipped and the previous state and attack stay in effect.
        /// </summary>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            Immune.Update(gameTime);
            if (!_vanishTimer.Running && CanAttack)
            {
                _decideAttack();
            }
            // The hit geom body is placed on Position every frame, so any separate push on it does
            // not last.
            _personHitGeom.Body.Position = Position;
            Hitbox.Position = _personHitBody.Position;
            AttackBox.Position = _meleeBody.Position;
            if (!_meleeTimer.Running)
            {
                AttackBox.Tint = new Color(255, 0, 0, 0);
            }
            else
            {
                AttackBox.Tint = new Color(255, 0, 0, 255);
            }

            // Waiting for _thrownTimer to end lets the knockback from the third hit finish before
            // the vanish. Resetting _moveSpot makes the vanish start once per knockback. Immunity
            // starts at the same time.
            if (_moveSpot.Expired && !_thrownTimer.Running && _health > 0)
            {

                Immune.Start();
                _moveSpot.Reset();
                _vanishTimer.Start();
                AudioManager.Instance.PlaySound("PeopleSounds", "boss_laugh_small", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                AudioManager.Instance.PlaySound("WeaponSounds", "fireball_crate_ignite", new Vector3(_personBody.Position.X,_personBody.Position.Y,0));
                _vanishAnim.CurrentFrame = 0;
            }

            // When the vanish ends the boss moves to the next location. Example: on the first
            // knockback _nextLocation goes from -1 to 0 and Position becomes (-120, 170).
            if (_vanishTimer.Expired)
            {
                _nextLocation += 1;
                _vanishTimer.Reset();
                Position = _locations[_nextLocation];
            }
        }

        /// <summary>
        /// Restarting the slash animation at frame 0 keeps each slash from resuming mid-swing.
        /// Starting _attackCooler stops _attack from beginning another attack while it runs.
        /// </summary>
        protected override void _melee()
        {
            base._melee();
            _swordSlashAnim2.CurrentFrame = 0;
            _attackCooler.Start();
        }

        /// <summary>
        /// Fires one poison ball from Position at 6000 along X, toward the facing side.
        /// _ballAttackTimer blocks movement and repeat balls while it runs.
        /// </summary>
        void _ballAttack(ProjectilesManager _projectileManager)
        {
            AudioManager.Instance.PlaySound("WeaponSounds", "sword_swing", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            AudioManager.Instance.PlaySound("WeaponSounds", "fireball_crate_ignite", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _ballAttackTimer.Start();
            _ballAttackAnim.CurrentFrame = 0;
            if (!_flipSprite)
            _projectileManager.AddPoisonBall(Position, _flipSprite, new Vector2(6000, 0));
            else
                _projectileManager.AddPoisonBall(Position, _flipSprite, new Vector2(-6000, 0));
        }

        /// <summary>
        /// Creates no projectile. It clears _meleeBlocked, restarts the looping lightning animation
        /// and starts its timer, which blocks movement while it runs.
        /// </summary>
        void _lightningAttack()
        {
            _meleeBlocked = false;
            AudioManager.Instance.PlaySound("WeaponSounds", "sword_swing", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _lightningAttackAnim.CurrentFrame = 0;
            _lightningAttackTimer.Start();
        }
        /// <summary>
        /// True only when none of the melee, lightning, ball, stun or vanish timers are running.
        /// The thrown timer is not part of this test.
        /// </summary>
        bool _canMove()
        {
            return !_meleeTimer.Running && !_lightningAttackTimer.Running && !_ballAttackTimer.Running && !_stunTimer.Running && !_vanishTimer.Running;
        }
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            base.Draw(spriteBatch, drawPosition);
        }

        /// <summary>
        /// Restores health, the location index, the stun count and the vanish and relocation
        /// timers, so the next fight starts from the original position rules. The other attack
        /// timers are left as they are.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _health = 15;
            _nextLocation = -1;
            DropShadow.Tint = Color.Black;
            _stunCount = 0;
            _vanishTimer.Reset();
            _moveSpot.Reset();
        }

        #endregion

    }
}
