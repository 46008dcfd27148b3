/*
 * A skeleton enemy that lies hidden in a rectangular zone until the player comes near, rises over
 * a 1.5 s spawn, then patrols or chases and strikes after a short wind-up. Update drives the
 * lifecycle: the 500 ms _hackTimer gates the spawn check, the expiring _spawning timer sets
 * _readyToGo, and a lethal hit in DamageCollision drops health to zero. That leads Update to
 * release the Ghost built by setupGhost and to revive the skeleton once that ghost goes inactive.
 * _move, _attack and _setAnimation read the same warning and melee timers, so a running warning or
 * strike both halts steering and picks the animation. Reset returns the skeleton to its hidden
 * pre-spawn state.
 */
using Kapow.Kapow2D;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Enemies
{
    class Skeleton : Enemy
    {
        Animation _spawnAnim;
        Animation _attackWarningMelee;

        /// <summary>
        /// _spawnGhost measures the 1000 ms between a dead skeleton reaching the ground and its
        /// ghost being released; revival resets it so the cycle can repeat.
        /// </summary>
        Timer _spawnGhost, _dying;
        Timer _spawning;
        Timer _waitTimer;
        Timer _attackWait;
        Timer _attackWarningTimer;
        /// <summary>
        /// Update ignores the player until this 500 ms delay has expired, after construction or
        /// after Reset.
        /// </summary>
        Timer _hackTimer;

        /// <summary>
        /// The skeleton's zone: patrol targets are drawn from it, the player must be strictly
        /// inside it to trigger a spawn or a chase, and the skeleton leaving it raises NeedZone.
        /// </summary>
        Rectangle _bounds;

        /// <summary>
        /// _readyToGo turns true once the spawn timer expires and gates movement, attacks and
        /// damage; _alerted is recomputed on every _move call; _ghostOut keeps the ghost from being
        /// set up twice for one death.
        /// </summary>
        bool _readyToGo, _alerted, _ghostOut;

        /// <summary>
        /// Patrol target x, drawn at least 40 inside each side of _bounds.
        /// </summary>
        int _destination;

        /// <summary>
        /// Assigned only by setupGhost, which has to run before the skeleton first dies, because
        /// Update dereferences this field once _spawnGhost expires.
        /// </summary>
        Ghost myGhost;

        /// <summary>
        /// Reading reports only the main body; writing switches the main and hit bodies together
        /// and leaves the melee body as it is.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return _personBody.Enabled;
            }

            set
            {
                _personBody.Enabled = value;
                _personHitBody.Enabled = value;
            }
        }

        public Skeleton(Vector2 position, Rectangle zone, string name, PhysicsManager _phys)
            : base(position, name, _phys)
        {
            _hackTimer = _timerManager.AddTimer("", 500, false);
            _hackTimer.Start();

            // A 40 by 40 melee shape; with collision response off it only reports overlaps to
            // MeleeCollision, and it starts disabled.
            _meleeBody = FarseerGames.FarseerPhysics.Factories.BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, 0.1f);
            _meleeGeom = FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40, 40);

            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += MeleeCollision;
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            _spawnGhost = _timerManager.AddTimer("Spawn Ghost", 1000, false);
            _dying = _timerManager.AddTimer("Death Timer", 1000, false);
            _spawning = _timerManager.AddTimer("Spawn Timer", 1500, false);
            _waitTimer = _timerManager.AddTimer("Wait Timer", 1600, false);
            _attackWait = _timerManager.AddTimer("Wait Timer", 1000, false);
            _attackWarningTimer = _timerManager.AddTimer("Wait Timer", 500, false);

            InitAnimations("");
            _bounds = zone;
            // Random.Next excludes its upper bound, so the target lies in [Left+40, Right-40); a
            // zone narrower than 80 makes the minimum exceed the maximum, and Next throws.
            _destination = _ranGen.Next(_bounds.Left + 40, _bounds.Right - 40);

            // The hit geom reacts only to Cat4 and Cat15 geoms, the same two categories
            // DamageCollision checks.
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat4 | CollisionCategory.Cat15;

            // The hit shape and main geom start switched off, so the dormant skeleton can be
            // neither struck nor collided with until Update starts the spawn.
            _personHitGeom.CollisionEnabled = false;
            _personHitBody.Enabled = false;

            _personGeom.CollisionEnabled = false;
        }

        /// <summary>
        /// Runs the base handling first, then starts _dying for a dead skeleton and raises NeedZone
        /// whenever the position lies outside _bounds; returning true keeps the contact.
        /// </summary>
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            base.OnCollision(g1, g2, contactList);

            if (_health <= 0)
            {
                _dying.Start();
            }

            if (Position.Y < _bounds.Top || Position.Y > _bounds.Bottom || Position.X < _bounds.Left || Position.X > _bounds.Right)
            {
                NeedZone = true;
            }

            return true;
        }

        protected override void InitAnimations(string _filename)
        {

            // Every animation below cuts 150 by 125 frames from this one sheet; rows are 125
            // pixels tall, so run, spawn, idle, slash and death sit at y 0, 125, 250, 375 and 500.
            AssetManager.Instance.AddTexture("Content/Art/People/skeleton_sheet", "skeleton");

            // RUNNING
            _runAnim = new Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture("skeleton");
            _runAnim.addFrame(new Rectangle(000, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 000, 150, 125));
            _runAnim.Center();


            // SPAWNING
            _spawnAnim = new Animation();
            // Plays once, and its speed uses 1500, the same value as the _spawning timer that
            // governs the rise.
            _spawnAnim.Loop = false;
            _spawnAnim.Speed = 1500;
            _spawnAnim.TheTexture = AssetManager.Instance.GetTexture("skeleton");
            _spawnAnim.addFrame(new Rectangle(000, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _spawnAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _spawnAnim.Center();

            // STANDING
            _idleAnim = new Animation();
            _idleAnim.Speed = 1500;
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture("skeleton");
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _idleAnim.Loop = true;
            _idleAnim.Center();

            // ATTACK WARNING MELEE
            _attackWarningMelee = new Animation();
            _attackWarningMelee.Loop = false;
            _attackWarningMelee.Speed = 1000;
            _attackWarningMelee.TheTexture = AssetManager.Instance.GetTexture("skeleton");
            // The warning shows only the first two cells of the slash row.
            _attackWarningMelee.addFrame(new Rectangle(000, 375, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(150, 375, 150, 125));
            _attackWarningMelee.Center();

            // MELEE
            _swordSlashAnim = new Animation();
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Speed = 600;
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture("skeleton");
            _swordSlashAnim.addFrame(new Rectangle(000, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _swordSlashAnim.Center();

            // DYING
            _deathAnim = new Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 1000;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture("skeleton");
            _deathAnim.addFrame(new Rectangle(000, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 500, 150, 125));
            // The death sequence spans two sheet rows, 20 frames in all, and its last frame
            // repeats the cell at x 1200 of the first row.
            _deathAnim.addFrame(new Rectangle(000, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(1350, 625, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 500, 150, 125));
            _deathAnim.Center();

            // Starts on the spawn animation, so the first frames seen are the rise.
            _currentAnimation = _spawnAnim;
        }

        /// <summary>
        /// Picks by priority: not yet spawned, striking, warning, moving faster than 15 either way,
        /// then idle; a dead skeleton overrides all of these with the death animation.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if (!_readyToGo)
            {
                _currentAnimation = _spawnAnim;
            }
            else if (_meleeTimer.Running)
            {
                _currentAnimation = _swordSlashAnim;
            }
            else if (_attackWarningTimer.Running)
            {
                _currentAnimation = _attackWarningMelee;
            }
            else if (_personBody.LinearVelocity.X > 15f || _personBody.LinearVelocity.X < -15f)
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

            // The flip is set after the choice, so whichever animation won faces the current way.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        protected override void _move(float gameTime)
        {
            // Cleared on each call, so the patrol block below runs only on calls where the chase
            // block did not fire.
            _alerted = false;
            // Chases only when spawned, the player is alive and strictly inside _bounds, no
            // warning or strike is under way, and the player is under 1225 away horizontally once
            // the 25 slack is added; e.g. a skeleton at x 2000 chases a player at 800 but not one
            // at 770.
            if (!_spawning.Running && _readyToGo && !PlayerDead && !_attackWarningTimer.Running && !_meleeTimer.Running && PlayerPosition.Y > _bounds.Top && PlayerPosition.Y < _bounds.Bottom && PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right && PlayerPosition.X + 25 > Position.X - 1200 && PlayerPosition.X - 25 < Position.X + 1200)
            {
                _alerted = true;
                _maxMoveSpeed = 400;
                if (PlayerPosition.X < Position.X)
                {
                    _flipSprite = true;
                }
                else if (PlayerPosition.X > Position.X)
                {
                    _flipSprite = false;
                }
                // The stopping window is uneven: it walks left only while the player is more than
                // 100 to the left, walks right once the player is more than 80 to the right, and
                // brakes in between.
                if (PlayerPosition.X < Position.X - 100)
                {
                    _moveLeft(gameTime);
                }
                else if (PlayerPosition.X > Position.X + 80)
                {
                    _moveRight(gameTime);
                }
                else
                {
                    _moveStop(gameTime);
                }
            }
            // Patrol runs when not chasing, not pausing on _waitTimer and not in a warning or
            // strike.
            if (!_waitTimer.Running && !_alerted && _readyToGo && !_meleeTimer.Running && !_attackWarningTimer.Running)
            {
                // Steers toward the target; e.g. at x 300 with target 500, 400 does not exceed
                // 500, so the second test sends it right.
                if (Position.X + 100 > _destination)
                {
                    _moveLeft(gameTime);
                }
                else if (Position.X - 100 < _destination)
                {
                    _moveRight(gameTime);
                }

                // Arrival means anywhere within 100 of the target: the skeleton pauses 1600 ms on
                // _waitTimer and draws a fresh target from the zone.
                if (Position.X > _destination - 100 && Position.X < _destination + 100)
                {
                    _waitTimer.Start();
                    _destination = _ranGen.Next(_bounds.Left + 40, _bounds.Right - 40);
                }
            }
            base._move(gameTime);
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            if (!_readyToGo && _hackTimer.Expired)
            {
                // Fires once: the player must be strictly inside _bounds and under 525 away
                // horizontally, and the spawn timer must be neither running nor expired, so after
                // one start only Reset rearms it.
                if (PlayerPosition.Y > _bounds.Top && PlayerPosition.Y < _bounds.Bottom && PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right && PlayerPosition.X + 25 > Position.X - 500 && PlayerPosition.X - 25 < Position.X + 500 && !_spawning.Running && !_spawning.Expired)
                {
                    // Wakes the body: the hit shape can now be struck and gravity applies, while
                    // the main geom stays non-colliding.
                    _personHitGeom.CollisionEnabled = true;
                    _personHitBody.Enabled = true;
                    _personBody.IgnoreGravity = false;
                    _personGeom.CollisionEnabled = false;
                    _spawning.Start();
                    // Rewinds the non-looping spawn animation so the rise plays from its first
                    // frame.
                    _spawnAnim.CurrentFrame = 0;
                }
                // Once the 1500 ms spawn has run out, movement, attacks and damage all open up.
                if (_spawning.Expired)
                {
                    _readyToGo = true;
                }
            }

            // Death stage: the break sound and the 1000 ms ghost countdown start only once the
            // dead skeleton is on the ground and the countdown is idle, so they fire once per
            // death.
            if (_health <= 0 && !_spawnGhost.Running && !_spawnGhost.Expired && _onGround)
            {
                AudioManager.Instance.PlaySound("WeaponSounds", "skeleton_break", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _spawnGhost.Start();
            }
            // Releases the ghost 25 below the skeleton's position; _ghostOut stops this from
            // repeating while the timer stays expired.
            if (_spawnGhost.Expired && !_ghostOut)
            {
                myGhost.Position = new Vector2(Position.X, Position.Y + 25);
                myGhost.StartPos = myGhost.Position;
                myGhost.Active = true;
                myGhost.Setup();
                _ghostOut = true;
            }

            // Revival: the ghost was activated by the block above on the same call, so this fires
            // only after the ghost itself goes inactive; the skeleton returns with 1 health, its
            // hit shape re-enabled and the ghost timer reset for the next death.
            if (_spawnGhost.Expired && !myGhost.Active)
            {
                AudioManager.Instance.PlaySound("WeaponSounds", "skeleton_break", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _ghostOut = false;
                _spawnGhost.Reset();
                _health = 1;
                _personHitGeom.CollisionEnabled = true;
                _personHitBody.Enabled = true;
                _personBody.IgnoreGravity = false;
                _personGeom.CollisionEnabled = false;
            }
        }

        /// <summary>
        /// While still moving right, a force scaled by 350 brakes the body; otherwise a force
        /// scaled by 750 pushes left until speed reaches _maxMoveSpeed. The sprite turns left even
        /// when no force is applied.
        /// </summary>
        protected override void _moveLeft(float gameTime)
        {
            if (_canMoveLeft)
            {
                if (_personBody.LinearVelocity.X > 0)
                {
                    _personBody.ApplyForce(new Vector2(-350f * gameTime, 0));
                }
                else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1f)
                {
                    _personBody.ApplyForce(new Vector2(-750f * gameTime, 0));
                }
                _flipSprite = true;
            }
        }

        /// <summary>
        /// Mirror of _moveLeft: it brakes leftward motion, then drives right up to _maxMoveSpeed
        /// and faces right.
        /// </summary>
        protected override void _moveRight(float gameTime)
        {
            if (_canMoveRight)
            {
                if (_personBody.LinearVelocity.X < 0)
                {
                    _personBody.ApplyForce(new Vector2(350f * gameTime, 0));
                }
                else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                {
                    _personBody.ApplyForce(new Vector2(750f * gameTime, 0));
                }
                _flipSprite = false;
            }

        }



        /// <summary>
        /// Draws nothing until the spawn has begun, so a dormant skeleton is invisible.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Microsoft.Xna.Framework.Vector2 drawPosition)
        {
            if (_spawning.Expired || _spawning.Running)
            {
                base.Draw(spriteBatch, drawPosition);
            }
        }

        /// <summary>
        /// Only a spawned skeleton takes damage, and any contact from a Cat4 or Cat15 geom kills it
        /// outright: health drops to 0, the death animation rewinds, the body is thrown and the
        /// game's hit marker is placed at its position. It returns true either way.
        /// </summary>
        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (_readyToGo)
            {
                if (g2.CollisionCategories == CollisionCategory.Cat4 || g2.CollisionCategories == CollisionCategory.Cat15)
                {
                    _health = 0;
                    _deathAnim.CurrentFrame = 0;
                    _knockAway();
                    Game.SHOWHIT = true;
                    Game.SHOWHITLOC = Position;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the ghost at the current position and keeps it for the death cycle; the caller
        /// gets the same instance.
        /// </summary>
        public Ghost setupGhost(PhysicsManager _phys)
        {
            myGhost = new Ghost(Position, "ghost", _phys);
            return myGhost;
        }

        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            if (Health > 0 && InCombatArea())
            {
                // Within 100 on either side, a grounded, standing skeleton starts the 500 ms
                // warning, and the strike follows once the warning runs out.
                if ((PlayerPosition.X < Position.X && PlayerPosition.X > Position.X - 100) || (PlayerPosition.X > Position.X && PlayerPosition.X < Position.X + 100))
                {
                    if (_onGround)
                    {
                        if (_personBody.LinearVelocity.X < 1 && _personBody.LinearVelocity.X > -1)
                        {
                            // The Expired test stops a new warning from starting before the
                            // expired one has been turned into a strike and reset below.
                            if (!_meleeTimer.Running && !_attackWarningTimer.Running && !_meleeTimer.Running && !_attackWarningTimer.Expired)
                            {
                                _attackWarningTimer.Start();
                            }
                        }
                    }
                }
                // An expired warning fires the strike once and resets the timer, so a later
                // approach can warn again.
                if (_attackWarningTimer.Expired)
                {
                    _melee();
                    _attackWarningTimer.Reset();
                }
            }
            base._attack(gameTime, _projectileManager);
        }

        /// <summary>
        /// Velocity is zeroed first so the impulse alone sets the launch, gravity is restored and
        /// the main geom collides again. The body is thrown up and away from where it faces: facing
        /// right (not flipped) gives -5000 in x, sending it left.
        /// </summary>
        protected override void _knockAway()
        {
            _thrown = true;
            _thrownTimer.Reset();
            _thrownTimer.Start();
            _personBody.LinearVelocity = Vector2.Zero;
            _personBody.IgnoreGravity = false;
            _jumpTimer.Stop();
            _personGeom.CollisionEnabled = true;
            if (!_flipSprite)
            {
                _personBody.ApplyImpulse(new Vector2(-5000, -8000));
            }
            else
            {
                _personBody.ApplyImpulse(new Vector2(5000, -8000));
            }
        }

        /// <summary>
        /// Treats r.X as the centre line: the zone is r's width less 40 on each side and spans from
        /// 250 above r.Y to 50 below; e.g. r at (1000, 600) with width 800 gives x 640 to 1360 and
        /// y 350 to 650. r's height is not used.
        /// </summary>
        public override void CreateZone(Rectangle r)
        {
            _bounds = new Rectangle(r.X - r.Width / 2 + 40, r.Y - 250, r.Width - 80, 300);
        }

        /// <summary>
        /// Back to the dormant state: unspawned, spawn timer cleared, spawn animation rewound and
        /// the hack delay restarted, so the spawn check waits 500 ms again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _ghostOut = false;
            _spawning.Reset();
            _readyToGo = false;
            _spawnAnim.CurrentFrame = 0;
            _hackTimer.Start();
        }
    }
}
