/*
 * Drives a spear-carrying enemy that either walks back and forth between two patrol points or,
 * when it is active and not patrolling, holds a distance of 400 to 500 units from the player,
 * chases within range, and lunges in a timed charge. _attack starts a short warning when the
 * player is 200 to 250 units away horizontally; when the warning expires, _chargeAttack starts the
 * charge, flee and cooldown timers, and _move then calls _doCharge each frame until Update sees
 * the charge timer expire and restores collisions. _flipSprite carries the facing from one method
 * to the next, and the charge and flee directions are read from it. _bounds, the zone rectangle,
 * limits every step through the _moveLeft and _moveRight overrides and the end-of-frame clamp in
 * _move.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Kapow.Kapow2D;
using Kapow;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Enemies
{
    class Spear : GenericEnemy
    {
        #region Variables        
        /// <summary>
        /// Charge direction, copied from _flipSprite when the charge starts so that later changes
        /// to the facing do not turn the push around in the middle of a charge.
        /// </summary>
        bool _chargeLeft = true;

        /// <summary>
        /// Patrol targets that _move walks between. Only their X is compared. CreateZone may
        /// replace them.
        /// </summary>
        Vector2 _pointA,_pointB;

        /// <summary>
        /// Pause at each patrol point. This timer is not created through _timerManager, so _move
        /// advances it itself.
        /// </summary>
        Timer _waitTime;
        Timer _chargeTimer;
        Timer _chargeCooldown;
        Timer _fleeTimer;

        /// <summary>
        /// When true, _move runs the patrol walk instead of the combat logic, and _attack never
        /// starts a charge.
        /// </summary>
        bool _patrolMode;
        /// <summary>
        /// Next patrol target: true means _pointA. It starts false, so the first walk heads for
        /// _pointB.
        /// </summary>
        bool _gotoA;

        public bool Patrol
        {
            get{return _patrolMode;}
            // Setting true caps _maxMoveSpeed at 120. The patrol branch of _move sets it to 250
            // whenever it walks. Setting false leaves the speed unchanged.
            set
            {
                _patrolMode = value;
                if (value)
                    _maxMoveSpeed = 120;
            }
        }
        #endregion

        #region Methods
        public Spear(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys)
            : base(position, name, _phys)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/spear_sheet", "spear");
            // Builds every animation from the texture registered under the given name, and sets
            // idle as the current one.
            InitAnimations("spear");
            _personBody.Position = position;
            _maxMoveSpeed = 300f;

            _waitTime = new Timer("");
            _waitTime.RunTime = 3000;

            // Example: patrol (X 100, Y 200, width 400, height 50) gives A = (100, 225) and B =
            // (500, 225).
            _pointA = new Vector2(patrol.Left, patrol.Top + patrol.Height / 2);
            _pointB = new Vector2(patrol.Right, patrol.Top + patrol.Height / 2);
            // The zone becomes _bounds, which clamps all movement and decides where the player
            // counts as in range.
            _bounds = zone;

            _projectileWarningTimer = new Timer("");
            _projectileWarningTimer.RunTime = 400f;

            // The hit geometry sits in category 12 and only meets categories 3, 4, 5 and 15.
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;

            // Charge 800, cooldown 2000 and flee 2000, all in the same units as the other Timer
            // run times. These three timers set the rhythm of the attack cycle.
            _chargeTimer = _timerManager.AddTimer("Charge Timer", 800, false);
            _chargeCooldown = _timerManager.AddTimer("Charge Cool Timer", 2000, false);

            _fleeTimer = _timerManager.AddTimer("Flee Timer", 2000, false);
            

            _jumpTimer.RunTime=100f;
            // The attack warning is the wind-up before a lunge. Its expiry is what _attack reacts
            // to.
            _attackWarningTimer.RunTime = 50;
            _health = 2;
        }
        #region Movement

        /// <summary>
        /// Chooses one movement step per frame. The decision block is skipped entirely while the
        /// enemy is stunned, thrown, getting up, or in any melee, projectile or warning phase. The
        /// patrol timer update, base._move and the bounds clamp still run in every case.
        /// </summary>
        protected override void _move(float gameTime)
        {
            if (!_stunned && !_meleeTimer.Running && !_projectileTimer.Running && !_thrown && !_getUpTimer.Running && !_projectileWarningTimer.Running && !_attackWarningTimer.Running)
            {
                // The combat branch runs only while the enemy is active, the player is alive and
                // patrol is off. Otherwise the patrol walk below is used.
                if (!_patrolMode && !PlayerDead && Active)
                {
                    // The flee phase (the flee timer running without a charge) walks in the
                    // direction _flipSprite gives (true moves left) and stops 100 units short of
                    // the zone edge. The phase ends early once the player is more than 400 units
                    // away on the far side.
                    if (_fleeTimer.Running && !_chargeTimer.Running)
                    {
                        if (_flipSprite)
                        {
                            if (Position.X > _bounds.Left + 100)
                                _moveLeft(gameTime);

                            if (PlayerPosition.X - Position.X > 400)
                                _fleeTimer.Reset();
                        }
                        else
                        {
                            if (Position.X < _bounds.Right - 100)
                                _moveRight(gameTime);
                            if((Position.X - PlayerPosition.X) > 400)
                                _fleeTimer.Reset();
                        }
                    }
                    else if(_chargeTimer.Running)
                        _doCharge(gameTime);
                    else
                    {
                        bool chasing = false;
                        // Chase window: the player's X must lie in (Position.X - 1100, Position.X
                        // + 1300), be more than 100 away, and be inside the zone. Example: enemy
                        // at 2000 and player at 2500 inside the zone means the enemy chases at
                        // speed 600.
                        if (!_fleeTimer.Running && ((PlayerPosition.X - 100 > Position.X - 1200) && (PlayerPosition.X - 100 < Position.X + 1200)))
                        {
                            if (PlayerPosition.X < Position.X - 100 || PlayerPosition.X > Position.X + 100)
                            {
                                if (PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right)
                                {
                                    _maxMoveSpeed = 600;
                                    if (PlayerPosition.X < Position.X)
                                        _flipSprite = true;
                                    else if (PlayerPosition.X > Position.X)
                                        _flipSprite = false;

                                    // While the inherited _waitTimer runs, the enemy only turns to
                                    // face the player and does not step.
                                    if (!_waitTimer.Running)
                                    {
                                        if (PlayerPosition.X < Position.X - 100)
                                            _moveLeft(gameTime);
                                        else if (PlayerPosition.X > Position.X + 100)
                                            _moveRight(gameTime);
                                        else
                                            _moveStop(gameTime);
                                    }

                                    // Marks the frame as handled so the spacing logic below is
                                    // skipped.
                                    chasing = true;
                                }
                            }
                        }

                        // Spacing without a chase keeps the player 400 to 500 units away. Example
                        // with the player to the right: a gap of 600 moves right, 300 moves left,
                        // 450 stops. A gap under 250 starts the flee timer instead.
                        if (!chasing)
                        {
                            if (Position.X < PlayerPosition.X)
                            {
                                if (PlayerPosition.X - Position.X < 250)
                                {
                                    // Starting the flee timer here sets the flee direction for the
                                    // next frames through the _flipSprite value below.
                                    _fleeTimer.Start();
                                    _flipSprite = false;
                                }
                                else if(PlayerPosition.X - Position.X > 500)
                                    _moveRight(gameTime);
                                else if (PlayerPosition.X - Position.X < 400)
                                    _moveLeft(gameTime);
                                else
                                {
                                    _moveStop(gameTime);
                                    _flipSprite = true;
                                }
                            }
                            else if (Position.X > PlayerPosition.X)
                            {
                                if (Position.X - PlayerPosition.X < 250)
                                {
                                    _fleeTimer.Start();
                                    _flipSprite = true;
                                }
                                else if (Position.X - PlayerPosition.X > 500)
                                    _moveLeft(gameTime);
                                else if (Position.X - PlayerPosition.X < 400)
                                    _moveRight(gameTime);
                                else
                                {
                                    _moveStop(gameTime);
                                    _flipSprite = false;
                                }
                            }
                            else
                            {
                                // Reached only when both X values are equal. In that case the
                                // comparisons below are all false, so the facing is left unchanged
                                // and _moveStop runs.
                                if (PlayerPosition.X < Position.X)
                                    _flipSprite = false;
                                else if (PlayerPosition.X > Position.X)
                                    _flipSprite = true;

                                if (PlayerPosition.X < Position.X && (Position.X < _bounds.Right - 70 || PlayerPosition.X <= _bounds.Left || PlayerPosition.X >= _bounds.Right))
                                    _moveRight(gameTime);
                                else if (PlayerPosition.X > Position.X && (Position.X > _bounds.Left + 70 || PlayerPosition.X <= _bounds.Left || PlayerPosition.X >= _bounds.Right))
                                {
                                    _moveLeft(gameTime);
                                }
                                else
                                    _moveStop(gameTime);
                            }
                        }

                    }
                }
                else
                {
                    // Patrol walk: step toward the current target and switch to the other target
                    // once within 50 units. The pause timer is then restarted, and no steps are
                    // taken until it ends.
                    if (!_waitTime.Running)
                    {
                        _maxMoveSpeed = 250f;
                        if (_gotoA == true)
                        {
                            if (_pointA.X < Position.X)
                                _moveLeft(gameTime);
                            else if (_pointA.X > Position.X)
                                _moveRight(gameTime);
                            else
                                _moveStop(gameTime);

                            // Example: with _pointA.X = 100, reaching X 140 switches the target to
                            // B. Exactly 150 or 50 does not count, because the bounds are
                            // exclusive.
                            if (Position.X > (_pointA.X - 50) && Position.X < (_pointA.X + 50))
                            {
                                _gotoA = false;
                                _waitTime.Reset();
                                _waitTime.Start();
                            }
                        }
                        else if (_gotoA == false)
                        {
                            if (_pointB.X < Position.X)
                                _moveLeft(gameTime);
                            else if (_pointB.X > Position.X)
                                _moveRight(gameTime);
                            else
                                _moveStop(gameTime);

                            if (Position.X > (_pointB.X - 50) && Position.X < (_pointB.X + 50))
                            {
                                _gotoA = true;
                                _waitTime.Reset();
                                _waitTime.Start();
                            }
                        }
                    }

                }
            }

            _waitTime.Update(gameTime);

            base._move(gameTime);

            // Skipped only while the enemy is active, thrown and not charging. In every other
            // case, coming within 20 units of either zone edge forces a stop.
            if (!Active || _chargeTimer.Running || !_thrown)
            {
                if (_personBody.Position.X < _bounds.Left + 20)
                    _forceStop();

                if (_personBody.Position.X > _bounds.Right - 20)
                    _forceStop();
            }
        }
        #endregion
        #region Collisions

        /// <summary>
        /// Calls the base handler first, then applies this enemy's own rules. Returning true lets
        /// the physics engine process the contact.
        /// </summary>
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            base.OnCollision(g1,g2,contactList);

            // An enemy found more than 50 units outside its zone is knocked away and its health
            // set to 0. Example: with _bounds.Right = 1000, X = 1051 triggers this. The health
            // check stops it from repeating.
            if ((Position.X > _bounds.Right + 50 || Position.X < _bounds.Left - 50) && _health > 0)
            {
                _knockAway();
                _health = 0;
                return true;
            }


            // The first contact after the thrown timer has finished starts the get-up phase from
            // the first frame of its animation.
            if (_thrown && !_thrownTimer.Running)
            {
                _thrown = false;
                _getUpTimer.Reset();
                _getUpTimer.Start();
                _getUpAnim.CurrentFrame = 0;
            }

            // A contact at a vertical speed above 750 plays the fall sound at the body's position
            // and knocks the enemy away.
            if (_personBody.LinearVelocity.Y > 750f)
            {
                _health -= 0;
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position, 0));
                _knockAway();
            }

            return true;
        }
        #endregion
        #region Attacking
        /// <summary>
        /// Starts a charge when the player is within 100 units vertically and 200 to 250 units
        /// horizontally inside the zone, the enemy is on the ground, and no cooldown runs. Example:
        /// the player at X + 220, Y + 50 starts the warning. base._attack always runs afterwards.
        /// </summary>
        protected override void _attack(float gameTime,ProjectilesManager _projectileManager)
        {
            if (Active && !_stunned && !PlayerDead && !_patrolMode && !_getUpTimer.Running && !_thrown && _onGround && !_chargeCooldown.Running)
            {
                if (PlayerPosition.Y > Position.Y - 100 && PlayerPosition.Y < Position.Y + 100)
                {
                    if ((PlayerPosition.X < Position.X - 200 && PlayerPosition.X > Position.X - 250) || (PlayerPosition.X > Position.X + 200 && PlayerPosition.X < Position.X + 250))
                    {
                        if (_onGround && !_meleeTimer.Running && PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right)
                        {
                            if (PlayerPosition.X < Position.X)
                                _flipSprite = true;
                            else if (PlayerPosition.X > Position.X)
                                _flipSprite = false;

                            // The Expired check keeps the warning from restarting before the
                            // expiry below has been handled.
                            if (!_attackWarningTimer.Running && !_meleeTimer.Running && !_attackWarningTimer.Expired)
                                _attackWarningTimer.Start();
                        }
                    }
                }

                // Checked even when the player has left the window, so a started warning always
                // ends in a charge. The warning reset comes after the charge so that the charge
                // fires only once per warning.
                if (_attackWarningTimer.Expired)
                {
                    _chargeAttack();
                    _chargeCooldown.Start();
                    _attackWarningTimer.Reset();
                }
            }
            base._attack(gameTime,_projectileManager);
        }
        #endregion
        #region Animations

        /// <summary>
        /// Every frame is a 150 by 125 cell. Column n sits at X = n × 150, and the rows sit at Y 0
        /// (run), 125 (warning and slash), 250 (idle), 375 (death and thrown) and 500 (get-up). The
        /// slash frames are shifted 10 px right, and idle starts at column 1.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet1", _filename);

            _runAnim = new Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(000, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Center();

            _jumpAnim = new Animation();
            _jumpAnim.Speed = 800;
            _jumpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _jumpAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _jumpAnim.Center();

            _attackWarningMelee = new Animation();
            _attackWarningMelee.Loop = false;
            _attackWarningMelee.Speed = 400;
            _attackWarningMelee.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _attackWarningMelee.addFrame(new Rectangle(000, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(150, 125, 150, 125));
            _attackWarningMelee.Center();

            _swordSlashAnim = new Animation();
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Speed = 600;
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim.addFrame(new Rectangle(010, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(160, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(310, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(460, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(610, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(760, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(910, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1060, 125, 150, 125));
            _swordSlashAnim.Center();

            _deathAnim = new Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 1000;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _deathAnim.addFrame(new Rectangle(000, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 375, 150, 125));
            _deathAnim.Center();

            _getUpAnim = new Animation();
            _getUpAnim.Loop = false;
            _getUpAnim.Speed = 250;
            _getUpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _getUpAnim.addFrame(new Rectangle(000, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _getUpAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _idleAnim.Loop = true;
            _idleAnim.Speed = 1000;
            _idleAnim.Center();

            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(000, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 375, 150, 125));
            _thrownAnim.Speed = 500;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Picks the first state that matches, in priority order: charge, thrown, get-up, airborne,
        /// warning, running (horizontal speed above 1 either way), idle. Zero or negative health
        /// overrides all of these with the death animation. The facing is applied last, to
        /// whichever animation was chosen.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if (_chargeTimer.Running)
                _currentAnimation = _swordSlashAnim;
            else if (_thrownTimer.Running)
                _currentAnimation = _thrownAnim;
            else if (_getUpTimer.Running)
                _currentAnimation = _getUpAnim;
            else if (!_onGround)
                _currentAnimation = _jumpAnim;
            else if (_attackWarningTimer.Running)
                _currentAnimation = _attackWarningMelee;
            else if (_personBody.LinearVelocity.X > 1 || _personBody.LinearVelocity.X < -1)
                _currentAnimation = _runAnim;
            else
                _currentAnimation = _idleAnim;

            if (_health <= 0)
                _currentAnimation = _deathAnim;

            _currentAnimation.FlipHorizontal = _flipSprite;
        }
        #endregion
        #region Charging
        /// <summary>
        /// Faces the player, then fixes the charge direction from that facing and rewinds the slash
        /// animation. The flee timer is started together with the charge. _move checks the charge
        /// first, so the flee walk takes over only after the 800 charge ends, for the remainder of
        /// the 2000 flee time.
        /// </summary>
        void _chargeAttack()
        {
            if (PlayerPosition.X < Position.X)
                _flipSprite = true;
            else
                _flipSprite = false;

            _chargeTimer.Start();

            _chargeLeft = _flipSprite;

            _swordSlashAnim.CurrentFrame = 0;

            // The hit geometry stays disabled until Update sees the charge timer expire.
            _personHitGeom.CollisionEnabled = false;

            _maxMoveSpeed = 800f;

            _fleeTimer.Start();
        }

        /// <summary>
        /// The force scales with the frame time. When _chargeLeft is true, the push goes toward
        /// negative X.
        /// </summary>
        void _doCharge(float gameTime)
        {
            // The melee body is switched on at each charge step and switched off in Update when
            // the charge ends. Example: gameTime 16 while charging left applies -32000 on X.
            _meleeBody.Enabled = true;
            if (_chargeLeft)
                _personBody.ApplyForce(new Vector2(-2000f * gameTime, 0f));
            else
                _personBody.ApplyForce(new Vector2(2000f * gameTime, 0f));
        }
        #endregion
        /// <summary>
        /// The charge cleanup runs after base.Update. Resetting the timer makes the cleanup happen
        /// once per charge. DodgeProjectile runs every frame.
        /// </summary>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            if (_chargeTimer.Expired)
            {
                _meleeBody.Enabled = false;
                _personHitGeom.CollisionEnabled = true;
                _chargeTimer.Reset();
            }

            DodgeProjectile();
        }
        protected override void _moveLeft(float gameTime)
        {
            // A step is taken only while more than 10 units from the left edge. Example: with
            // _bounds.Left = 100, the enemy at X 108 does not move left.
            if (Position.X - _bounds.Left > 10)
            base._moveLeft(gameTime);
        }

        protected override void _moveRight(float gameTime)
        {
            if (_bounds.Right - Position.X > 10)
            base._moveRight(gameTime);
        }
        public override void CreateZone(Rectangle r)
        {
            base.CreateZone(r);
            // Zones narrower than 500 put the patrol points 25 units in from each edge. Wider
            // zones put each point a random 0 to Width/2 - 1 units in from its edge. Example:
            // width 800 gives offsets in [0, 399]. Both points sit 25 below the zone top.
            if (r.Width < 500)
            {
                _pointA = new Vector2(_bounds.Left + 25, _bounds.Top + 25);
                _pointB = new Vector2(_bounds.Right - 25, _bounds.Top + 25);
            }
            else
            {
                _pointA = new Vector2(_bounds.Left + _ranGen.Next(_bounds.Width / 2), _bounds.Top + 25);
                _pointB = new Vector2(_bounds.Right - _ranGen.Next(_bounds.Width / 2), _bounds.Top + 25);
            }

            NeedZone = false;
        }
        #endregion

        public override void Reset()
        {
            base.Reset();
            // The base reset runs first, then health is set to the starting 2 used by the
            // constructor.
            _health = 2;
        }
    }
}
