/*
 * A physics-driven character with three bodies. A small circle collides with category 1 for
 * footing and carries Position. A static box in category 3 takes hits from categories 12, 13 and
 * 22. A melee body is supplied by subclasses. Update, called once per frame, advances the shared
 * timers, plays footsteps, gates the melee body, runs _attack and _move while health is above
 * zero, handles the thrown and get-up sequence, then lets _setAnimation pick the animation to
 * advance. The collision and separation callbacks keep _onGround and drag in step between updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier
{
    public class Person : Drawable
    {
        /// <summary>
        /// Update replaces this through _setAnimation each frame, just before advancing it.
        /// </summary>
        protected Animation _currentAnimation;

        protected Animation _idleAnim;
        protected Animation _idleStart;
        protected Animation _idleEnd;

        protected Animation _runAnim;
        protected Animation _jumpAnim;
        protected Animation _fallAnim;
        protected Animation _throwAnim;
        protected Animation _swordSlashAnim;
        protected Animation _deathAnim;
        protected Animation _climbAnim;
        protected Animation _stunAnim;
        protected Animation _thrownAnim;
        protected Animation _getUpAnim;

        /// <summary>
        /// The circle is the moving body. The hit body is static and is moved by hand in _move to
        /// sit 20 above the circle. The melee body is placed 40 to the facing side.
        /// </summary>
        protected Body _personBody;
        protected Body _personHitBody;
        protected Body _meleeBody;
        protected Geom _personGeom;
        protected Geom _personHitGeom;
        protected Geom _meleeGeom;

        /// <summary>
        /// Every timer below belongs to this manager and advances only when Update calls
        /// _timerManager.Update.
        /// </summary>
        protected TimerManager _timerManager;
        protected Timer _jumpTimer;
        protected Timer _idleTimer;
        protected Timer _projectileTimer;
        protected Timer _meleeTimer;
        protected Timer _jumpSpeedLimit;
        protected Timer _getUpTimer;
        protected Timer _thrownTimer;
        protected Timer _footstepTimer;

        /// <summary>
        /// Set true by any contact of the circle geom and false on separation.
        /// </summary>
        protected bool _onGround;
        /// <summary>
        /// _moveLeft sets this true and _moveRight sets it false. Draw, _throwStar and the melee
        /// placement all treat true as the left side.
        /// </summary>
        protected bool _flipSprite;
        protected bool _idleAnimStart;
        protected bool _idleAnimEnd;
        protected bool _noFlip;
        protected bool _flipKnock;
        protected bool _thrown;
        protected bool _meleeBlocked;
        /// <summary>
        /// Update resets both to true at its start, so a subclass that clears one during a frame
        /// blocks that direction only for that frame.
        /// </summary>
        protected bool _canMoveLeft = true;
        protected bool _canMoveRight = true;

        protected Random _ranGen;
        protected float _maxMoveSpeed;
        protected int _health;

        public Sprite DropShadow;
        public Vector2 OrigPosition;

        public bool NoDraw;
        public bool DrawShadow = true;

        public bool FacingRight
        {
            get
            {
                return _flipSprite;
            }
        }

        /// <summary>
        /// Horizontal part of the knock-away impulse; _flipKnock picks its sign.
        /// </summary>
        protected int _knockAwayVeloc = 5000;

        public int Health
        {
            get{ return _health;}
            set { _health = value; }
        }

        protected virtual void InitAnimations(string _filename)
        {
            
        }

        protected virtual bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            return true;
        }

        public Person(PhysicsManager _phys)
        {
            DropShadow = new Sprite("dropshadow");
            DropShadow.Tint = new Color(0, 0, 0, 255);
            DropShadow.Center();

            // Radius 10 and mass 12, but the Mass line below replaces the mass with 10. The drag
            // of 50 matches the grounded drag that OnCollision restores.
            _personBody = BodyFactory.Instance.CreateCircleBody(_phys.PhysicsSimulator, 10f, 12f);
            _personBody.LinearDragCoefficient = 50f;
            _personBody.Mass = 10;
            _personGeom = GeomFactory.Instance.CreateCircleGeom(_phys.PhysicsSimulator, _personBody, 10f, 12, 16f);
            _personGeom.OnSeparation += OnSeparation;
            _personGeom.OnCollision += OnCollision;
            _personGeom.CollisionCategories = CollisionCategory.Cat2;
            _personGeom.CollidesWith = CollisionCategory.Cat1;

            // A 40 by 60 box. It is static, so the simulation never moves it and _move positions
            // it each frame.
            _personHitBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40f, 60f, 20f);
            _personHitBody.IsStatic = true;
            _personHitGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _personHitBody, 40f, 60f);
            _personHitGeom.OnCollision += DamageCollision;
            _personHitGeom.CollisionCategories = CollisionCategory.Cat3;
            _personHitGeom.CollidesWith = CollisionCategory.Cat12 | CollisionCategory.Cat13 | CollisionCategory.Cat22;

            _ranGen = new Random();

            _timerManager = new TimerManager();
            // Started now, so the first footstep check comes after 300; Update restarts it after
            // each check.
            _footstepTimer = _timerManager.AddTimer("Foorstep", 300f, false);
            _footstepTimer.Start();
            _jumpTimer = _timerManager.AddTimer("Jump", 200f, false);
            _idleTimer = _timerManager.AddTimer("Idle", 2000f, false);
            _projectileTimer = _timerManager.AddTimer("Projectile", 1000f, false);
            _meleeTimer = _timerManager.AddTimer("Melee", 400f, false);
            _getUpTimer = _timerManager.AddTimer("Get Up", 250f, false);
            _thrownTimer = _timerManager.AddTimer("Thrown", 800f, false);
            _jumpSpeedLimit = _timerManager.AddTimer("Thrown", 500f, false);

            _maxMoveSpeed = 500f;
            _idleAnimStart = false;
            // Health starts at 5 here, while Reset sets it to 3.
            _health = 5;
        }

        public bool OutBounds(Rectangle _bounds)
        {
            // The comparisons are strict, so a Position exactly on an edge counts as inside. The
            // check uses Position, which sits above the circle centre.
            return Position.X < _bounds.Left || Position.X > _bounds.Right || Position.Y < _bounds.Top || Position.Y > _bounds.Bottom;
        }

        /// <summary>
        /// Any contact counts as footing, with no check of what was hit. The landing sound plays
        /// only when the person was airborne and falling faster than 25, since positive Y is
        /// downward. Returning true lets the contact resolve.
        /// </summary>
        protected virtual bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            _personBody.LinearDragCoefficient = 50f;
            if (!_onGround && _personBody.LinearVelocity.Y > 25f)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "person_land", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0.0f));
            }
            _onGround = true;

            return true;
        }

        /// <summary>
        /// The deflect sound plays only against categories 4, 5 or 14. Any contact at all sets
        /// _meleeBlocked, which makes Update switch the melee body off until _melee clears the
        /// flag.
        /// </summary>
        protected virtual bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (g2.CollisionCategories == CollisionCategory.Cat4 || g2.CollisionCategories == CollisionCategory.Cat5
                || g2.CollisionCategories == CollisionCategory.Cat14)
            {
                AudioManager.Instance.PlaySound("WeaponSounds", "deflect", new Vector3(Position.X, Position.Y, 0.0f));
            }
            _meleeBlocked = true;
            return true;
        }

        protected virtual void OnSeparation(Geom g1, Geom g2)
        {
            _onGround = false;
            // Drag drops from 50 to 20 in the air, so horizontal speed carries further while
            // airborne.
            _personBody.LinearDragCoefficient = 20f;
        }

        protected virtual void _setAnimation(float gameTime)
        {
            
        }

        /// <summary>
        /// Velocity is zeroed before the impulse, so the launch is the same whatever the prior
        /// motion. With _flipKnock true the impulse is (-5000, -8000). Collision is switched on
        /// here, but Update switches it off for the first fifth of the 800 thrown timer, that is
        /// 160, so the launch clears the floor.
        /// </summary>
        protected virtual void _knockAway()
        {
            _personBody.LinearDragCoefficient = 50f;
            _thrown = true;

            _thrownAnim.CurrentFrame = 0.0f;

            _thrownTimer.Reset();
            _thrownTimer.Start();
            _personBody.LinearVelocity = Vector2.Zero;
            _personBody.IgnoreGravity = false;
            _jumpTimer.Stop();
            _personGeom.CollisionEnabled = true;
            if (_flipKnock)
            {
                _personBody.ApplyImpulse(new Vector2(_knockAwayVeloc * -1, -8000));
            }
            else
            {
                _personBody.ApplyImpulse(new Vector2(_knockAwayVeloc, -8000));
            }

            // The sprite ends up facing the side it was knocked toward.
            _flipSprite = _flipKnock;
        }

        public virtual void Reset()
        {
            // Restores spawn state. Health becomes 3, the body goes back to OrigPosition at rest,
            // the hit box and collisions come back on, and the shadow tint becomes white where the
            // constructor used black.
            _health = 3;
            _personBody.LinearVelocity = Vector2.Zero;
            Position = OrigPosition;
            _thrownTimer.Reset();
            // Only the melee body is null-checked here, which covers subclasses that never create
            // one.
            if (_meleeBody != null)
            {
                _meleeBody.Enabled = false;
            }

            _personHitGeom.CollisionEnabled = true;
            _personHitBody.Enabled = true;
            _personBody.IgnoreGravity = false;
            _personGeom.CollisionEnabled = true;
            _thrown = false;
            NoDraw = false;
            DropShadow.Tint = new Color(255, 255, 255, 255);
        }

        /// <summary>
        /// Calling Reset and then Stop leaves the idle timer at zero and not running until
        /// something starts it again.
        /// </summary>
        protected void _resetIdle()
        {
            _idleAnimStart = false;
            _idleAnimEnd = false;
            _idleTimer.Reset();
            _idleTimer.Stop();
            _idleAnim.CurrentFrame = 0.0f;
        }

        public virtual void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            _canMoveLeft = true;
            _canMoveRight = true;

            // The timers must advance before any of the Expired or Running checks below.
            _timerManager.Update(gameTime);
            if (_footstepTimer.Expired)
            {
                // The footstep plays only when grounded with horizontal speed above 20 either way.
                // At a speed of 10 nothing plays, but the timer still restarts.
                if (_onGround && (_personBody.LinearVelocity.X > 20f || _personBody.LinearVelocity.X < -20f))
                {
                    AudioManager.Instance.PlaySound("PeopleSounds", "footstep", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0.0f));
                }
                else if (!_onGround && _personBody.LinearVelocity.Y == 0f && (_personBody.LinearVelocity.X > 20f || _personBody.LinearVelocity.X < -20f))
                {
                    if (this is Player)
                    {
                        AudioManager.Instance.PlaySound("PeopleSounds", "Sidle", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0.0f));
                    }
                }

                _footstepTimer.Start();
            }
            // A swing's body switches on once the melee timer passes 100 and stays on until the
            // 400 run time expires, unless a block cuts it off first.
            if (_meleeTimer.Expired || _meleeBlocked)
            {
                _meleeBody.Enabled = false;
            }
            else if (_meleeTimer.ElapsedTime > 100f)
            {
                _meleeBody.Enabled = true;
            }
            // Once dead, _attack and _move are skipped and the hit box is turned off. The circle
            // keeps colliding, so the body still lands on the floor.
            if (_health > 0)
            {
                _attack(gameTime, _projectileManager);
                _move(gameTime);
            }
            else
            {
                _meleeTimer.Stop();
                _meleeBody.Enabled = false;
               _personHitGeom.CollisionEnabled = false;
                _personHitBody.Enabled = false;
                _personBody.IgnoreGravity = false;
                _personGeom.CollisionEnabled = true;
            }

            // During the first 160 of an 800 throw, the circle passes through everything. After
            // that, collision returns once the body is no longer rising.
            if (_thrownTimer.Running && _thrownTimer.ElapsedTime < _thrownTimer.RunTime / 5f)
            {
                _personGeom.CollisionEnabled = false;
            }
            else if (_personBody.LinearVelocity.Y >= 0.0f)
            {
                _personGeom.CollisionEnabled = true;
            }
            // When the throw expires, the get-up timer (250) starts. The hit box stays off
            // throughout both timers, so a knocked person can't be hit again.
            if (_thrownTimer.Expired)
            {
                _thrownTimer.Reset();
                _getUpTimer.Start();
            }
            if (_thrownTimer.Running || _getUpTimer.Running)
            {
                _personHitBody.Enabled = false;
            }
            else
            {
                _personHitBody.Enabled = true;
            }
            if (_meleeGeom != null)
            {
                // bool.ToString gives "True" or "False", so readers of the melee geom see the
                // facing as text.
                _meleeGeom.Tag = _flipSprite.ToString();
            }

            // The animation is picked last, so this frame's state changes choose it.
            _setAnimation(gameTime);
            _currentAnimation.Update(gameTime);
        }

        protected virtual void _attack(float gameTime, ProjectilesManager _projectileManager)
        {

        }

        protected virtual void _move(float gameTime)
        {
            // The hit box is placed 20 above the circle, and the melee body 40 toward the facing
            // side and 15 up.
            _personHitBody.Position = new Vector2(_personBody.Position.X, _personBody.Position.Y - 20f);
            if (_flipSprite)
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X - 40f, _personBody.Position.Y - 15f);
            }
            else
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X + 40f, _personBody.Position.Y - 15f);
            }
            if (_jumpTimer.Running)
            {
                _onGround = false;
                // The upward force weakens as the jump timer runs: 4200 times gameTime at the
                // start and 3600 times gameTime at 200.
                _personBody.ApplyForce(new Vector2(0f, -(4200f - _jumpTimer.ElapsedTime * 3f) * gameTime));
            }
            // Circle collision is off while rising, so the person passes up through anything in
            // category 1.
            if (_personBody.LinearVelocity.Y < 0.0f)
            {
                _personGeom.CollisionEnabled = false;
            }
            else
            {
                _personGeom.CollisionEnabled = true;
            }
            if (_personBody.LinearVelocity.X > 0.0f)
            {
                // Both branches work out to 800 minus the absolute horizontal speed. At a speed of
                // 500 either way, the value is 300.
                _runAnim.Speed = 600F - _personBody.LinearVelocity.X + 200F;
            }
            else
            {
                _runAnim.Speed = 600F - _personBody.LinearVelocity.X * -1F + 200F;
            }
            if (_jumpSpeedLimit.Running && !_onGround)
            {
                // Holds the airborne drag at 20 while the jump speed limit runs.
                _personBody.LinearDragCoefficient = 20f;
            }
        }

        /// <summary>
        /// Pushing against the current motion uses 750 as a brake, and speeding up uses 1500 until
        /// the cap is reached. The cap is _maxMoveSpeed (500) on the ground or during either jump
        /// timer, and a third of that (about 166.7) in the air once both timers have ended. The
        /// person turns to face left even when thrown or blocked.
        /// </summary>
        protected virtual void _moveLeft(float gameTime)
        {
            if (_canMoveLeft && !_thrownTimer.Running)
            {
                if (_jumpTimer.Running || _jumpSpeedLimit.Running)
                {
                    if (_personBody.LinearVelocity.X > 0.0f)
                        _personBody.ApplyForce(new Vector2(-750f * gameTime, 0.0f));
                    else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1f)
                        _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0.0f));
                }
                else if (!_jumpTimer.Running && _onGround)
                {
                    if (_personBody.LinearVelocity.X > 0.0f)
                        _personBody.ApplyForce(new Vector2(-750f * gameTime, 0.0f));
                    else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1f)
                        _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0.0f));
                }
                else if (!_jumpTimer.Running && !_onGround)
                {
                    if (_personBody.LinearVelocity.X > 0.0f)
                        _personBody.ApplyForce(new Vector2(-750f * gameTime, 0.0f));
                    else if (_personBody.LinearVelocity.X > _maxMoveSpeed / 3f * -1f)
                        _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0.0f));
                }
            }

            _flipSprite = true;
        }

        /// <summary>
        /// Mirrors _moveLeft for the right side, with the same forces and caps, and faces right.
        /// </summary>
        protected virtual void _moveRight(float gameTime)
        {
            if (_canMoveRight && !_thrownTimer.Running)
            {
                if (_jumpTimer.Running || _jumpSpeedLimit.Running)
                {
                    if (_personBody.LinearVelocity.X < 0.0f)
                        _personBody.ApplyForce(new Vector2(750f * gameTime, 0.0f));
                    else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                        _personBody.ApplyForce(new Vector2(1500f * gameTime, 0.0f));
                }
                else if (!_jumpTimer.Running && _onGround)
                {
                    if (_personBody.LinearVelocity.X < 0.0f)
                        _personBody.ApplyForce(new Vector2(750f * gameTime, 0.0f));
                    else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                        _personBody.ApplyForce(new Vector2(1500f * gameTime, 0.0f));
                }
                else if (!_jumpTimer.Running && !_onGround)
                {
                    if (_personBody.LinearVelocity.X < 0.0f)
                        _personBody.ApplyForce(new Vector2(750f * gameTime, 0.0f));
                    else if (_personBody.LinearVelocity.X < _maxMoveSpeed / 3f)
                        _personBody.ApplyForce(new Vector2(1500f * gameTime, 0.0f));
                }
            }

            _flipSprite = false;
        }

        protected virtual void _moveStop(float gameTime)
        {
            // Snaps to zero only below 100 either way, strictly: a speed of 99.9 stops, while 100
            // keeps drifting under drag.
            if (_personBody.LinearVelocity.X < 100 && _personBody.LinearVelocity.X > -100)
            {
                _personBody.LinearVelocity = new Vector2(0, _personBody.LinearVelocity.Y);
            }
        }

        /// <summary>
        /// Stops horizontal motion at any speed and keeps vertical speed as it is.
        /// </summary>
        protected void _forceStop()
        {
            _personBody.LinearVelocity = new Vector2(0, _personBody.LinearVelocity.Y);
        }

        protected virtual void _throwStar(ProjectilesManager _projectileManager)
        {
            AudioManager.Instance.PlaySound("WeaponSounds", "throw_noise", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0.0f));
            _throwAnim.CurrentFrame = 0.0f;
            _projectileTimer.Reset();
            _projectileTimer.Start();
            if (_flipSprite)
            {
                // Next(40) returns 0 to 39, so the vertical speed ranges from -35 to 4. The
                // horizontal 750 is passed unsigned together with the facing flag. The star spawns
                // 32 left or 22 right of Position and 20 below it.
                _projectileManager.AddShuriken(new Vector2(Position.X - 32f, Position.Y + 20f), _flipSprite, new Vector2(750f, _ranGen.Next(40) - 35), true);
            }
            else
            {
                _projectileManager.AddShuriken(new Vector2(Position.X + 22f, Position.Y + 20f), _flipSprite, new Vector2(750f, _ranGen.Next(40) - 35), true);
            }
        }

        protected virtual void _melee()
        {
            // The flag is cleared first so that a block from the previous swing doesn't cancel
            // this one.
            _meleeBlocked = false;
            AudioManager.Instance.PlaySound("WeaponSounds", "sword_swing", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0.0f));
            _swordSlashAnim.CurrentFrame = 0.0f;
            _meleeTimer.Start();
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (!NoDraw)
            {
                // Draws 15 toward the facing side of drawPosition.
                if (_flipSprite)
                {
                    _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X - 15f, drawPosition.Y));
                }
                else
                {
                    _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X + 15f, drawPosition.Y));
                }
            }
        }

        public bool IgnoreParallax { get; set; }

        public int Layer { get; set; }

        public virtual Vector2 Position
        {
            get
            {
                // The returned point is 32 above the circle centre while alive and 36 above it
                // when dead. The setter writes the circle centre with no offset, so setting (100,
                // 200) then reading gives (100, 168).
                if (_health > 0)
                {
                    return new Vector2(_personBody.Position.X, _personBody.Position.Y - 32f);
                }
                return new Vector2(_personBody.Position.X, _personBody.Position.Y - 36f);
            }
            set
            {
                _personBody.Position = value;
            }
        }

        public Vector2 Scale
        {
            // A fixed value; writes are ignored. Size is likewise fixed at 150 on both axes.
            get { return new Vector2(1, 2); }
            set { ; }
        }

        public Vector2 Size
        {
            get { return new Vector2(150); }
        }

        public Color Tint { get; set; }
    }
}
