/*
 * Drives a ranged enemy that patrols between two points and shoots arrows while keeping a set
 * distance from the player. The constructor builds the patrol points, the combat zone and a group
 * of timers. Update turns the archer on when the player is within 800 units inside the combat
 * area, and also runs the contact-attack cooldown and the dodge check. _move picks chasing or
 * patrolling unless an attack, stun, throw or get-up is in progress. _attack starts a 400 ms
 * warning, then fires through _shootArrow, and _setAnimation reads the same timers to choose the
 * sprite.
 */
using System.Linq;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace Soldier.Enemies
{
    class Archer : GenericEnemy
    {
        /*
         *  Enemy AI 1: a ranged character which attacks by shooting arrows.
         *  Tries to keep its distance from the player. 
         *  Patrols back and forth until player enters an attack zone, whereupon it will pursue the player
         */

        private Kapow.Kapow2D.Animation _fireArrow;

        /// <summary>
        /// Patrol endpoints on the left and right edges of the patrol rectangle. Only their X
        /// values are used for steering.
        /// </summary>
        private Vector2 _pointA, _pointB;

        /// <summary>
        /// Pause after reaching a patrol endpoint. _move skips patrolling while it runs.
        /// </summary>
        private Timer _waitTime;
        private Timer _chargeTimer;
        private Timer _chargeCooldown;
        private Timer _fleeTimer;
        /// <summary>
        /// Minimum gap between arrows. Each shot restarts it, and a new warning may only begin once
        /// it has expired.
        /// </summary>
        private Timer _throwWait;

        /// <summary>
        /// Once set, _move patrols instead of chasing. In this class it is only set by
        /// _chasePlayer, when the archer and the player share the same X.
        /// </summary>
        private bool _patrolMode = false;

        /// <summary>
        /// Which patrol endpoint is the current target. False means heading for _pointB.
        /// </summary>
        private bool _gotoA = false;

        public Archer(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys)
            : base(position, name, _phys)
        {
            _health = 1;

            AssetManager.Instance.AddTexture("Content/Art/People/archer_sheet", "archer");
            InitAnimations("archer");

            // Example: a patrol rectangle at (100, 200) with width 400 and height 50 gives A =
            // (100, 225) and B = (500, 225).
            _pointA = new Vector2(patrol.Left, patrol.Top + (patrol.Height / 2));
            _pointB = new Vector2(patrol.Right, patrol.Top + (patrol.Height / 2));
            // The zone limits movement (see _moveLeft/_moveRight) and the jump checks while
            // fleeing.
            _bounds = zone;

            _personBody.Position = position;

            // This timer is made directly and not registered with _timerManager, so _move has to
            // call its Update every frame.
            _waitTime = new Timer("");
            _waitTime.RunTime = 3000f;

            // Update disables the melee body once this timer has run a fifth of its 500 ms, which
            // is 100 ms.
            _chargeTimer = _timerManager.AddTimer("Charge Timer", 500f, false);
            _chargeCooldown = _timerManager.AddTimer("Charge Cool Timer", 2000f, false);
            _fleeTimer = _timerManager.AddTimer("Flee Timer", 2500f, false);

            _throwWait = _timerManager.AddTimer("Throw Wait Timer", 1000f, false);

            // Length of the wind-up before an arrow. Its expiry is what fires the shot in _attack.
            _projectileWarningTimer = _timerManager.AddTimer("Projectile Warning Timer", 400f, false);
            // Started here, so the first arrow can only come after the 1000 ms throw wait has
            // expired.
            _throwWait.Start();

            _jumpTimer.RunTime = 100f;

            _attackWarningTimer.RunTime = 50f;

            // The hit geometry belongs to category 12 and only registers contacts with categories
            // 3, 4, 5 and 15.
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;
        }

        /// <summary>
        /// All frames are 150x125 cells on one sheet. Row y=0 holds the run, y=125 the wind-up plus
        /// the firing frame at x=1350, y=250 the idle, y=375 the death, and y=500 the get-up.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            _runAnim = new Kapow.Kapow2D.Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));

            _runAnim.Center();

            _fireArrow = new Kapow.Kapow2D.Animation();
            _fireArrow.Loop = false;
            _fireArrow.Speed = 300;
            _fireArrow.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _fireArrow.addFrame(new Rectangle(1350, 125, 150, 125));

            _fireArrow.Center();

            _attackWarningMelee = new Kapow.Kapow2D.Animation();
            _attackWarningMelee.Loop = false;
            _attackWarningMelee.Speed = 400;
            _attackWarningMelee.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _attackWarningMelee.addFrame(new Rectangle(0, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(150, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(300, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(450, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(600, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(750, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(900, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(1050, 125, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(1200, 125, 150, 125));

            _attackWarningMelee.Center();

            _deathAnim = new Kapow.Kapow2D.Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 1000f;
            _deathAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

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

            // Uses exactly the same frames as the death animation.
            _thrownAnim = new Kapow.Kapow2D.Animation();
            _thrownAnim.Loop = false;
            _thrownAnim.Speed = 1000f;
            _thrownAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _thrownAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 375, 150, 125));

            _thrownAnim.Center();

            _jumpAnim = new Kapow.Kapow2D.Animation();
            _jumpAnim.Loop = false;
            _jumpAnim.Speed = 2000f;

            _jumpAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            // A single frame reused from the run row.
            _jumpAnim.addFrame(new Rectangle(900, 0, 150, 125));

            _jumpAnim.Center();

            _getUpAnim = new Kapow.Kapow2D.Animation();
            _getUpAnim.Loop = false;
            _getUpAnim.Speed = 250f;
            _getUpAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _getUpAnim.addFrame(new Rectangle(0, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _getUpAnim.addFrame(new Rectangle(450, 500, 150, 125));

            _getUpAnim.Center();

            _idleAnim = new Kapow.Kapow2D.Animation();
            _idleAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 250, 150, 125));

            _idleAnim.Loop = true;
            _idleAnim.Speed = 1000f;
            _idleAnim.Center();

            // The archer starts out idle, before any _setAnimation call.
            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Keeps the player 400–500 units away horizontally. Example: player 600 to the right means
        /// it moves right; 450 means it stops facing the player; 300 means it backs off left; under
        /// 250 it starts the 2500 ms flee. Fleeing continues until the gap exceeds 400 or the timer
        /// stops.
        /// </summary>
        protected override void _chasePlayer(float gameTime)
        {
            // Chasing uses 800 as the top speed, against 250 when patrolling.
            _maxMoveSpeed = 800;

            // _flipSprite was set when the flee started and gives the direction to run, away from
            // the player.
            if ( _fleeTimer.Running )
            {
                if (_flipSprite)
                {
                    _moveLeft( gameTime );
                    // Jumps while the player is within 150 units behind, provided it is on the
                    // ground and at least 150 from the zone edge it is running toward.
                    if ( Position.X > PlayerPosition.X && Position.X < PlayerPosition.X + 150 && _onGround && Position.X > _bounds.Left + 150 )
                    {
                        _jumpTimer.Start();
                    }

                    // Far enough away, so the flee ends early and the normal distance rules take
                    // over next frame.
                    if ( PlayerPosition.X - Position.X > 400 )
                    {
                        _fleeTimer.Reset();
                        return;
                    }
                }
                else
                {
                    _moveRight( gameTime );

                    if ( Position.X < PlayerPosition.X && Position.X > PlayerPosition.X - 150 && _onGround && Position.X < _bounds.Right - 150 )
                    {
                        _jumpTimer.Start();
                    }

                    if ( Position.X - PlayerPosition.X > 400 )
                    {
                        _fleeTimer.Reset();
                        return;
                    }
                }
            }
            else
            {


            if ( Position.X < PlayerPosition.X )
            {
                // Too close: start fleeing and face left (away from the player). Movement starts
                // on the next call.
                if ( PlayerPosition.X - Position.X < 250 )
                {
                    _fleeTimer.Start();

                    _flipSprite = true;
                    return;
                }

                // Beyond 500 it closes in, under 400 it retreats, and between 400 and 500 it holds
                // position facing the player.
                if ( PlayerPosition.X - Position.X > 500 )
                {
                    _moveRight( gameTime );
                }
                else if ( PlayerPosition.X - Position.X < 400 )
                {
                    _moveLeft( gameTime );
                }
                else
                {
                    _moveStop( gameTime );
                    _flipSprite = false;
                }
            }
            else if ( Position.X > PlayerPosition.X )
            {
                if ( Position.X - PlayerPosition.X < 250 )
                {
                    _fleeTimer.Start();

                    _flipSprite = false;
                    return;
                }

                if ( Position.X - PlayerPosition.X > 500 )
                {
                    _moveLeft( gameTime );
                }
                else if ( Position.X - PlayerPosition.X < 400 )
                {
                    _moveRight( gameTime );
                }
                else
                {
                    _moveStop( gameTime );
                    _flipSprite = true;
                }
            }
            else
            {
                // The positions are exactly equal, so the archer falls back to patrolling.
                _patrolMode = true;
            }
            }
        }

        /// <summary>
        /// Walks toward the current endpoint at top speed 250. Within 50 units of it, the target
        /// switches and the 3000 ms wait starts. Example: _pointA.X = 100 and Position.X = 140
        /// counts as arrived.
        /// </summary>
        protected override void _patrol(float gameTime)
        {
            _maxMoveSpeed = 250;

            if ( _gotoA )
            {
                if ( _pointA.X < Position.X )
                {
                    _moveLeft( gameTime );
                }
                else if ( _pointA.X > Position.X )
                {
                    _moveRight( gameTime );
                }
                else
                {
                    _moveStop( gameTime );
                }

                // The arrival window is open at both ends, covering 50 units either side of the
                // endpoint.
                if ( Position.X > _pointA.X - 50 && Position.X < _pointA.X + 50 )
                {
                    _gotoA = false;
                    _waitTime.Reset();
                    _waitTime.Start();

                    return;
                }
            }
            else if ( !_gotoA )
            {
                if ( _pointB.X < Position.X )
                {
                    _moveLeft( gameTime );
                }
                else if ( _pointB.X > Position.X )
                {
                    _moveRight( gameTime );
                }
                else
                {
                    _moveStop( gameTime );
                }

                if ( Position.X > _pointB.X - 50 && Position.X < _pointB.X + 50 )
                {
                    _gotoA = true;
                    _waitTime.Reset();
                    _waitTime.Start();

                    return;
                }
            }
        }

        /// <summary>
        /// No steering happens while stunned, thrown, getting up, attacking or winding up.
        /// Otherwise it chases if the archer is active and the player is alive, and patrols in all
        /// other cases.
        /// </summary>
        protected override void _move(float gameTime)
        {
            if ( !_stunned && !_meleeTimer.Running && !_projectileTimer.Running && !_thrown && !_getUpTimer.Running && !_projectileWarningTimer.Running && !_attackWarningTimer.Running )
            {
                if ( !_patrolMode && !PlayerDead && Active )
                {
                    _chasePlayer( gameTime );
                }
                else
                {
                    if ( !_waitTime.Running )
                    {
                        _patrol( gameTime );
                    }
                }
            }

            // Updated every frame, even when steering was skipped, so the pause always runs out.
            _waitTime.Update( gameTime );

            // The base movement runs after the archer's own steering.
            base._move( gameTime );
        }
        
        /// <summary>
        /// The base handler runs first. After that, the first contact once the throw timer has
        /// stopped counts as landing from a throw.
        /// </summary>
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            base.OnCollision(g1, g2, contactList);

            // Landing clears the thrown state and starts the get-up, with its animation rewound.
            if ( _thrown && !_thrownTimer.Running )
            {
                _thrown = false;
                _getUpTimer.Reset();
                _getUpTimer.Start();
                _getUpAnim.CurrentFrame = 0;
            }

            // Any contact at a vertical speed above 750 plays the fall-damage sound at the body's
            // position and knocks the archer away.
            if ( _personBody.LinearVelocity.Y > 750 )
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0 ));
                _knockAway();
            }
            // Returning true keeps the contact in the physics simulation.
            return true;
        }

        protected override void _attack( float gameTime, ProjectilesManager _projectileManager)
        {
            // handle ranged attacks!!
            if ( InCombatArea() && !_stunned && !PlayerDead && !_patrolMode && !_getUpTimer.Running && !_thrown && _onGround && !_chargeCooldown.Running && !_projectileTimer.Running )
            {
                // Only shoots when the player is more than 300 units away horizontally. Inside
                // that range no new wind-up starts, but the archer still turns to face the player.
                if ( PlayerPosition.X < Position.X - 300 )
                {
                    
                    _flipSprite = true;
                    
                    // The Expired check stops an already finished wind-up from being restarted
                    // before it has fired.
                    if ( !_projectileWarningTimer.Running && !_meleeTimer.Running && !_projectileWarningTimer.Expired && _throwWait.Expired )
                    {
                        _projectileWarningTimer.Start();
                        _attackWarningMelee.CurrentFrame = 0;
                    }
                }
                else if ( PlayerPosition.X > Position.X + 300 )
                {
                    _flipSprite = false;

                    if ( !_projectileWarningTimer.Running && !_meleeTimer.Running && !_projectileWarningTimer.Expired && _throwWait.Expired )
                    {
                        _projectileWarningTimer.Start();
                        _attackWarningMelee.CurrentFrame = 0;
                    }
                }

                // The wind-up is over: fire, clear the warning timer so a new one can start, and
                // begin the 1000 ms gap.
                if ( _projectileWarningTimer.Expired )
                {
                    _shootArrow( _projectileManager );
                    _projectileWarningTimer.Reset();
                    _throwWait.Start();
                }
            }

            // The base attack logic runs every frame, whether or not an arrow was handled here.
            base._attack( gameTime, _projectileManager );
        }

        /// <summary>
        /// Picks the sprite by priority: firing, thrown, getting up, winding up, running (more than
        /// 15 horizontal speed), jumping, then idle. Death overrides all of these once health
        /// reaches zero.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if ( _projectileTimer.Running )
            {
                _currentAnimation = _fireArrow;
            }
            else if ( _thrownTimer.Running )
            {
                _currentAnimation = _thrownAnim;
            }
            else if ( _getUpTimer.Running )
            {
                _currentAnimation = _getUpAnim;
            }
            else if ( _projectileWarningTimer.Running )
            {
                _currentAnimation = _attackWarningMelee;
            }
            else if ( _personBody.LinearVelocity.X > 15 || _personBody.LinearVelocity.X < -15 )
            {
                _currentAnimation = _runAnim;
            }
            else if ( _jumpTimer.Running )
            {
                _currentAnimation = _jumpAnim;
            }
            else
            {
                _currentAnimation = _idleAnim;
            }

            if ( _health <= 0 )
            {
                _currentAnimation = _deathAnim;
            }

            // Applied last so every chosen animation faces the current direction.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        /// <summary>
        /// Active is worked out again from scratch each frame. It is true only while the archer is
        /// alive, in its combat area, and the player is within 800 units horizontally. Alert is
        /// called on each such frame.
        /// </summary>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            Active = false;

            if ( InCombatArea() && _health > 0 && !Active )
            {
                if ( PlayerPosition.X > Position.X - 800 && PlayerPosition.X < Position.X + 800 )
                {
                    Active = true;
                    this.Alert();
                }
            }

            // Contact Attack Cooldown
            if ( _chargeTimer.ElapsedTime > _chargeTimer.RunTime / 5 )
            {
                // Contact-attack cooldown: switch off the melee body, bring back normal hit
                // detection, and clear the charge timer.
                _meleeBody.Enabled = false;
                _personHitGeom.CollisionEnabled = true;
                _chargeTimer.Reset();
            }

            DodgeProjectile();
        }

        /// <summary>
        /// Refuses to move left within 75 units of the zone's left edge. This also means patrol
        /// points closer than that cannot be reached.
        /// </summary>
        protected override void _moveLeft(float gameTime)
        {
            if ( this.Position.X - this._bounds.Left > 75 )
            {
                base._moveLeft( gameTime );
            }
        }

        /// <summary>
        /// The same 75-unit margin, measured from the zone's right edge.
        /// </summary>
        protected override void _moveRight(float gameTime)
        {
            if ( this._bounds.Right - this.Position.X > 75 )
            {
                base._moveRight( gameTime );
            }
        }

        /// <summary>
        /// Restarting the projectile timer makes _move hold still, makes _setAnimation show the
        /// firing frame, and blocks _attack until the timer ends.
        /// </summary>
        private void _shootArrow( ProjectilesManager _projectileManager )
        {
            _fireArrow.CurrentFrame = 0f;
            _projectileTimer.Reset();
            _projectileTimer.Start();

            // The arrow spawns 12 units left or 42 units right of the archer, 10 units lower. Its
            // horizontal force is ±300000 in the facing direction, with -150000 vertically.
            if ( _flipSprite)
            {
                _projectileManager.AddArrow( new Vector2( Position.X - 12, Position.Y + 10 ), _flipSprite, new Vector2( -300000, -150000 ));
            }
            else
            {
                _projectileManager.AddArrow( new Vector2( Position.X + 42, Position.Y + 10 ), _flipSprite, new Vector2( 300000, -150000 ) );
            }
        }
    }
}
