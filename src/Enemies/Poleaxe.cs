/*
 * Drives an enemy that either walks back and forth between two patrol points or, out of patrol
 * mode, keeps a set distance from the player and makes a timed charge attack. Each frame _move
 * chooses movement from the timers and the player's position. When the player stands at a narrow
 * distance in front, _attack starts a short warning timer; when it expires, _chargeAttack starts
 * the charge, cooldown and flee timers together. While the charge timer runs, _move hands control
 * to _doCharge, and Update switches the collision geometry and turns the enemy round based on the
 * charge timer's elapsed time. _setAnimation reads the same timers to pick the sprite.
 */
using Microsoft.Xna.Framework;

using Kapow;
using Kapow.Kapow2D;

using FarseerGames.FarseerPhysics;

namespace Soldier.Enemies
{
    class Poleaxe : GenericEnemy
    {
        /// <summary>
        /// Setting true caps _maxMoveSpeed at 120, and setting false leaves the speed unchanged.
        /// The first frame the patrol branch of _move runs, it sets the speed to 250, so the 120
        /// only holds until then.
        /// </summary>
        public bool Patrol
        {
            get { return _patrolMode; }
            set { _patrolMode = value; if (value) { _maxMoveSpeed = 120f; } }
        }

        /// <summary>
        /// Only the X of each point is used when moving. The constructor puts them at the patrol
        /// rectangle's left and right edges, and CreateZone replaces them.
        /// </summary>
        private Vector2 _pointA, _pointB;
        /// <summary>
        /// Pause at each patrol point, 3000 in the same time units as gameTime. It is created
        /// directly rather than through _timerManager, so _move advances it itself each frame.
        /// </summary>
        private Timer _waitTime;
        /// <summary>
        /// _gotoA picks the current patrol target; it starts false, so the first walk heads for
        /// _pointB.
        /// </summary>
        private bool _patrolMode, _gotoA;
        /// <summary>
        /// The charge lasts 900 and the cooldown 2000. _attack will not start a new charge while
        /// the cooldown runs.
        /// </summary>
        private Timer _chargeTimer, _chargeCooldown;
        /// <summary>
        /// Fixed at charge start so the push direction in _doCharge stays the same after Update
        /// flips the facing at 790.
        /// </summary>
        private bool _chargeLeft = true;
        /// <summary>
        /// Runs for 1500 after each charge or close approach. While it runs and no charge is
        /// active, the enemy runs in its facing direction.
        /// </summary>
        private Timer _fleeTimer;

        /// <summary>
        /// True once the single turn-round of the current charge has happened; _chargeAttack clears
        /// it.
        /// </summary>
        private bool turned;

        /// <summary>
        /// The patrol rectangle gives the two patrol points, and the zone rectangle becomes
        /// _bounds. _bounds limits chasing and attacking, and _move clamps the body to it.
        /// </summary>
        public Poleaxe(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys): base(position, name, _phys)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/poleaxe_sheet", "poleaxe");
            InitAnimations("poleaxe");

            _personBody.Position = position;

            _maxMoveSpeed = 300f;

            _waitTime = new Timer("");
            _waitTime.RunTime = 3000f;

            // Both points sit at the vertical middle by integer division. For example, patrol
            // (100, 200, 400, 60) gives _pointA (100, 230) and _pointB (500, 230).
            _pointA = new Vector2(patrol.Left, patrol.Top + (patrol.Height / 2));
            _pointB = new Vector2(patrol.Right, patrol.Top + (patrol.Height / 2));
            _bounds = zone;

            _projectileWarningTimer = new Timer("");
            _projectileWarningTimer.RunTime = 400f;

            // The hit geometry takes category 12 and reacts only to categories 3, 4, 5 and 15.
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;

            // All three timers start stopped (the false argument), and later code starts them
            // explicitly.
            _chargeTimer = _timerManager.AddTimer("Charge Timer", 900.0f, false);
            _chargeCooldown = _timerManager.AddTimer("Charge Cool Timer", 2000f, false);

            _fleeTimer = _timerManager.AddTimer("Flee Timer", 1500f, false);

            // A 100 jump gives a short hop at charge start, and a 50 warning makes the charge
            // follow almost at once after the trigger.
            _jumpTimer.RunTime = 100f;
            _attackWarningTimer.RunTime = 50f;

            // Reset restores the same value of 2.
            _health = 2;
        }

        protected override void _move(float gameTime)
        {
            // No new movement decision is made while stunned, attacking, thrown, getting up or
            // during either warning. The pause timer update, base._move and the edge clamp below
            // still run every frame.
            if (!_stunned && !_meleeTimer.Running && !_projectileTimer.Running && !_thrown && !_getUpTimer.Running && !_projectileWarningTimer.Running && !_attackWarningTimer.Running)
            {
                // When the player is dead or the enemy is inactive, the patrol branch below is
                // taken even if patrol mode is off.
                if (!_patrolMode && !PlayerDead && this.Active) //Chase Player Mode
                {
                    if (_fleeTimer.Running && !_chargeTimer.Running)
                    {
                        // The run goes in the facing direction and stops applying movement within
                        // 100 of the zone edge. It jumps when the player is within 150 ahead and
                        // the enemy is more than 150 from the edge.
                        if (_flipSprite)
                        {
                            if (Position.X > _bounds.Left + 100)
                            {
                                _moveLeft(gameTime);
                            }

                            if (Position.X > PlayerPosition.X && Position.X < PlayerPosition.X + 150 && _onGround && Position.X > _bounds.Left + 150)
                            {
                                _jumpTimer.Start();
                            }

                            // The flee timer is reset once the enemy is more than 400 past the
                            // player. For example, with the player at 1000 and the enemy at 590,
                            // 410 > 400.
                            if (PlayerPosition.X - Position.X > 400)
                            {
                                _fleeTimer.Reset();
                            }
                        }
                        else
                        {
                            if (Position.X < _bounds.Right - 100)
                            {
                                _moveRight(gameTime);
                            }

                            if (Position.X < PlayerPosition.X && Position.X > PlayerPosition.X - 150 && _onGround && Position.X < _bounds.Right - 150)
                            {
                                _jumpTimer.Start();
                            }

                            if (Position.X - PlayerPosition.X > 400)
                            {
                                _fleeTimer.Reset();
                            }
                        }
                    }
                    else if (_chargeTimer.Running)
                    {
                        _doCharge(gameTime);
                    }
                    else
                    {
                        bool chasing = false;

                        // The window is asymmetric: the player's X must lie between Position.X -
                        // 1100 and Position.X + 1300. It must also be more than 100 away
                        // horizontally and inside _bounds. For example, with the enemy at 500, a
                        // player at 1750 chases and a player at 1850 does not.
                        if (!_fleeTimer.Running && PlayerPosition.X - 100 > Position.X - 1200 && PlayerPosition.X - 100 < Position.X + 1200)
                        {
                            if (PlayerPosition.X < (Position.X - 100) || PlayerPosition.X > (Position.X + 100))
                            {
                                if (PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right)
                                {
                                    chasing = true;
                                    // While chasing, the speed rises to 600 and the enemy always
                                    // faces the player. It only walks when the base _waitTimer is
                                    // not running.
                                    _maxMoveSpeed = 600f;

                                    if (PlayerPosition.X < this.Position.X)
                                    {
                                        _flipSprite = true;
                                    }
                                    else if (PlayerPosition.X > this.Position.X)
                                    {
                                        _flipSprite = false;
                                    }

                                    if (!_waitTimer.Running)
                                    {
                                        if (PlayerPosition.X < (Position.X - 100))
                                        {
                                            _moveLeft(gameTime);
                                        }
                                        else if (PlayerPosition.X > (Position.X + 100))
                                        {
                                            _moveRight(gameTime);
                                        }
                                        else
                                        {
                                            _moveStop(gameTime);
                                        }
                                    }
                                }
                            }
                        }

                        // When not chasing, the enemy keeps its spacing. Under 250 it starts the
                        // flee run toward the player. Over 500 it approaches, under 400 it backs
                        // off, and from 400 to 500 it stands still facing away. For example, with
                        // the player 450 to the right, it stops and sets _flipSprite true.
                        if (!chasing)
                        {
                            if (Position.X < PlayerPosition.X)
                            {
                                if (PlayerPosition.X - Position.X < 250)
                                {
                                    _fleeTimer.Start();
                                    _flipSprite = false;
                                }
                                else if (PlayerPosition.X - Position.X > 500)
                                {
                                    _moveRight(gameTime);
                                }
                                else if (PlayerPosition.X - Position.X < 400)
                                {
                                    _moveLeft(gameTime);
                                }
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
                                {
                                    _moveLeft(gameTime);
                                }
                                else if (Position.X - PlayerPosition.X < 400)
                                {
                                    _moveRight(gameTime);
                                }
                                else
                                {
                                    _moveStop(gameTime);
                                    _flipSprite = false;
                                }
                            }
                            else
                            {
                                if (PlayerPosition.X < Position.X)
                                {
                                    _flipSprite = false;
                                }
                                else if (PlayerPosition.X > Position.X)
                                {
                                    _flipSprite = true;
                                }

                                if (PlayerPosition.X < Position.X && (Position.X < _bounds.Right - 70 || (PlayerPosition.X <= _bounds.Left || PlayerPosition.X >= _bounds.Right)))
                                {
                                    _moveRight(gameTime);
                                }
                                else if (PlayerPosition.X > Position.X && (Position.X > _bounds.Left + 70 || (PlayerPosition.X <= _bounds.Left || PlayerPosition.X >= _bounds.Right)))
                                {
                                    _moveLeft(gameTime);
                                }
                                else
                                {
                                    _moveStop(gameTime);
                                }
                            }
                        }
                    }
                }
                else if (!_waitTime.Running) //Patrol Mode
                {
                    _maxMoveSpeed = 250f;

                    if (_gotoA)
                    {
                        if (_pointA.X < Position.X)
                        {
                            _moveLeft(gameTime);
                        }
                        else if (_pointA.X > Position.X)
                        {
                            _moveRight(gameTime);
                        }
                        else
                        {
                            _moveStop(gameTime);
                        }

                        // Arrival counts within 50 either side of the target X. On arrival the
                        // target swaps, and Reset followed by Start restarts the pause from zero.
                        // For example, with _pointA.X = 100, an enemy at 140 arrives.
                        if (Position.X > (_pointA.X - 50) && Position.X < (_pointA.X + 50))
                        {
                            _gotoA = false;

                            _waitTime.Reset();
                            _waitTime.Start();
                        }
                    }
                    else if (!_gotoA)
                    {
                        if (_pointB.X < Position.X)
                        {
                            _moveLeft(gameTime);
                        }
                        else if (_pointB.X > Position.X)
                        {
                            _moveRight(gameTime);
                        }
                        else
                        {
                            _moveStop(gameTime);
                        }

                        if (Position.X > (_pointB.X - 50) && Position.X < (_pointB.X + 50))
                        {
                            _gotoA = true;

                            _waitTime.Reset();
                            _waitTime.Start();
                        }
                    }
                }
            }

            // This timer is not in _timerManager, so it is advanced here on every frame, even when
            // the gate above blocks movement.
            _waitTime.Update(gameTime);

            base._move(gameTime);

            // The clamp applies when the enemy is inactive, charging or not thrown, so a thrown,
            // active, non-charging enemy can pass the zone edges. For example, with _bounds.Left =
            // 0, a body at X 15 is force-stopped.
            if (!Active || _chargeTimer.Running || !_thrown)
            {
                if (_personBody.Position.X < _bounds.Left + 20)
                {
                    _forceStop();
                }
                if (_personBody.Position.X > _bounds.Right - 20)
                {
                    _forceStop();
                }
            }
            
        }

        protected override bool OnCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            base.OnCollision(g1, g2, contactList);

            // Leaving the zone by more than 50 on either side knocks a living enemy away.
            if ((Position.X > _bounds.Right + 50 || Position.X < _bounds.Left -50) && _health > 0)
            {
                // Health is set to 0 after knocking away so the check above cannot fire again.
                // Returning early skips the landing and fall checks.
                _knockAway();
                _health = 0;
                return true;
            }

            // After a throw, the first collision once the thrown timer has ended counts as
            // landing. It clears the thrown state and plays the get-up from its first frame.
            if (_thrown && !_thrownTimer.Running)
            {
                _thrown = false;
                _getUpTimer.Reset();
                _getUpTimer.Start();
                _getUpAnim.CurrentFrame = 0;
            }

            // A Y velocity above 750 at contact plays the fall sound at the body's position and
            // knocks the enemy away; health is not changed here.
            if (_personBody.LinearVelocity.Y > 750)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _knockAway();
            }

            return (true);
        }

        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            // The charge cooldown and being on the ground are both required, so no new warning or
            // charge can begin mid-air or within 2000 of the last charge.
            if (this.Active && !this._stunned && !PlayerDead && !_patrolMode && !_getUpTimer.Running && !_thrown && _onGround && !_chargeCooldown.Running)
            {
                // The trigger bands are only 10 wide: 250–260 to the left when facing left, or
                // 230–240 to the right when facing right. For example, an enemy at 1000 facing
                // left triggers with the player at 745 but not at 700.
                if ((PlayerPosition.X < Position.X - 250 && PlayerPosition.X > Position.X - 260 && this._flipSprite) ||
                (PlayerPosition.X > Position.X + 230 && PlayerPosition.X < Position.X + 240 && !this._flipSprite))
                {
                    if (_onGround && !_meleeTimer.Running && PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right)
                    {
                        if (PlayerPosition.X < this.Position.X)
                        {
                            _flipSprite = true;
                        }
                        else if (PlayerPosition.X > this.Position.X)
                        {
                            _flipSprite = false;
                        }

                        // Expired stays set until the Reset below, so the warning is started only
                        // once per charge.
                        if (!_attackWarningTimer.Running && !_meleeTimer.Running && !_attackWarningTimer.Expired)
                        {
                            _attackWarningTimer.Start();
                        }
                    }
                }
                // This is checked outside the distance test, so the charge fires even if the
                // player leaves the band during the 50 warning, as long as the outer conditions
                // still hold.
                if (_attackWarningTimer.Expired)
                {
                    _chargeAttack();
                    _chargeCooldown.Start();
                    _attackWarningTimer.Reset();
                }
            }

            // The base attack logic runs every frame, whatever the gate above decided.
            base._attack(gameTime, _projectileManager);

        }

        /// <summary>
        /// The sheet is cut into 150×125 cells. Row 0 holds the run, row 125 the warning and slash,
        /// row 250 the idle, row 375 the death and thrown, and row 500 the get-up. The slash frames
        /// are offset 10 to the right. The jump reuses the third run cell, and the thrown animation
        /// reuses the death cells at a faster speed of 500 against 1000. Idle is left as the
        /// starting animation.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet1", _filename);

            _runAnim = new Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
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
            _attackWarningMelee.addFrame(new Rectangle(0, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(150, 125, 150, 125));
            _attackWarningMelee.Center();

            _swordSlashAnim = new Animation();
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Speed = 600;
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim.addFrame(new Rectangle(10, 125, 150, 125));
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
            _deathAnim.addFrame(new Rectangle(0, 375, 150, 125));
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
            _getUpAnim.addFrame(new Rectangle(0, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _getUpAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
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
            _thrownAnim.addFrame(new Rectangle(0, 375, 150, 125));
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

        protected override void _setAnimation(float gameTime)
        {
            // The priority order is: charge slash until the turn-round, thrown, get-up, airborne,
            // warning, running when |vx| > 1, and idle. Death then overrides any choice, and the
            // facing is applied last to whichever animation won.
            if (_chargeTimer.Running && !turned)
            {
                _currentAnimation = _swordSlashAnim;   
            }
            else if (_thrownTimer.Running)
            {
                _currentAnimation = _thrownAnim;
            }
            else if (_getUpTimer.Running)
            {
                _currentAnimation = _getUpAnim;
            }
            else if (!_onGround)
            {
                _currentAnimation = _jumpAnim;
            }
            else if (_attackWarningTimer.Running)
            {
                _currentAnimation = _attackWarningMelee;
            }
            else if (_personBody.LinearVelocity.X > 1 || _personBody.LinearVelocity.X < -1)
            {
                _currentAnimation = _runAnim;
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

        private void _chargeAttack()
        {
            // The enemy faces the player, and equal X counts as the player being on the right.
            if (PlayerPosition.X < Position.X)
            {
                _flipSprite = true;
            }
            else
            {
                _flipSprite = false;
            }

            _chargeTimer.Start();
            // _chargeLeft copies _flipSprite, so it is true when the player was on the left and
            // _doCharge pushes left in that case.
            _chargeLeft = _flipSprite;
            // Order of effects: the jump timer gives a hop at the start, and the slash restarts at
            // frame 0. The hit geometry is disabled, but Update turns it back on whenever the
            // elapsed time is outside 550–700. The flee timer starts now but only drives movement
            // after the charge timer stops.
            _jumpTimer.Start();

            _swordSlashAnim.CurrentFrame = 0;
            _personHitGeom.CollisionEnabled = false;

            // 800 is the highest speed the enemy uses, and it is left in place until chasing or
            // patrol sets a new value.
            _maxMoveSpeed = 800f;
            turned = false;

            _fleeTimer.Start();
        }

        private void _doCharge(float gameTime)
        {
            // The melee body is enabled each frame of the charge; Update disables it when the
            // charge timer expires.
            _meleeBody.Enabled = true;

            if (Active)
            {
                if (_chargeLeft)
                {
                    // The force scales with the frame time, so the push per second stays about the
                    // same. For example, a 16 frame gives 4000. No force is applied while
                    // inactive.
                    _personBody.ApplyForce(new Vector2(-250 * gameTime, 0));
                }
                else
                {
                    _personBody.ApplyForce(new Vector2(250 * gameTime, 0));
                }
            }
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // The base update runs first, so the charge timer values checked below are the ones
            // after this frame's advance.
            base.Update(gameTime, _projectileManager);

            if (_chargeTimer.Expired)
            {
                // When the charge ends, the melee body is disabled and the hit geometry restored.
                // The reset clears Expired, so this runs once per charge.
                _meleeBody.Enabled = false;
                _personHitGeom.CollisionEnabled = true;
               _chargeTimer.Reset();
            }

            // The charge stops on the one frame that passes 600 ms, whatever the frame length.
            if (_chargeTimer.Running && _chargeTimer.ElapsedTime > 600 && _chargeTimer.ElapsedTime - gameTime <= 600)
            {
                _moveStop(gameTime);
            }

            // The melee geometry is active only between 550 and 700 of the charge. Outside that
            // window the hit geometry is enabled every frame, which undoes the disable from
            // _chargeAttack.
            if (_chargeTimer.Running && _chargeTimer.ElapsedTime > 550 && _chargeTimer.ElapsedTime < 700)
            {
                _meleeGeom.CollisionEnabled = true;
            }
            else
            {
                _meleeGeom.CollisionEnabled = false;
                _personHitGeom.CollisionEnabled = true;
            }

            // Past 790 ms the enemy turns round once and leaves the slash animation.
            if (_chargeTimer.Running && _chargeTimer.ElapsedTime > 790 && !turned)
            {
                // Only the facing changes here. _doCharge keeps pushing by _chargeLeft, and the
                // flee run that follows goes in the new facing.
                if (_flipSprite)
                {
                    _flipSprite = false;
                }
                else
                {
                    _flipSprite = true;
                }

                turned = true;
            }

            // This runs after the window branch above, which may have just enabled the hit
            // geometry, so a dead enemy ends every frame without it.
            if (_health <= 0)
            {
                _personHitGeom.CollisionEnabled = false;
            }

            // The projectile dodge check runs every frame after the charge handling.
            this.DodgeProjectile();
        }

        public override void CreateZone(Rectangle r)
        {
            // The patrol points are placed from _bounds after the base call, but the width test
            // uses r.
            base.CreateZone(r);

            if (r.Width < 500)
            {
                // Zones narrower than 500 put the points 25 in from each edge and 25 below the
                // top.
                _pointA = new Vector2(_bounds.Left + 25, _bounds.Top + 25);
                _pointB = new Vector2(_bounds.Right - 25, _bounds.Top + 25);
            }
            else
            {
                // Wider zones pick random inset points. For example, a zone with left 0 and width
                // 800 gives _pointA.X in 0–399 and _pointB.X in 401–800, since Next(400) returns
                // 0–399.
                _pointA = new Vector2(_bounds.Left + _ranGen.Next(_bounds.Width / 2), _bounds.Top + 25);
                _pointB = new Vector2(_bounds.Right - _ranGen.Next(_bounds.Width / 2), _bounds.Top + 25);
            }

            NeedZone = false;
        }

        protected override bool DamageCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            return base.DamageCollision(g1, g2, contactList);
        }

        public override void Reset()
        {
            base.Reset();

            // Matches the starting health set in the constructor.
            _health = 2;
        }
    }
}
