using Kapow;
using Kapow.Kapow2D;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Enemies
{
    /// <summary>
    /// Basic grunt: patrols between two points until alerted, then chases and slashes the player,
    /// and stays within its zone.
    /// </summary>
    class LightNinja : GenericEnemy
    {
        // patrol points
        private Vector2 _pointA, _pointB;

        // wait timer
        private Timer _waitTime;

        // ninja star throw wait
        private Timer _throwWait;

        // to tell which way we're going
        bool _gotoA = false;

        // set to patrol by default
        bool _patrolMode = true;

        /// <summary>
        /// Construct the light ninja - i.e. the basic grunt
        /// </summary>
        /// <param name="position">his position</param>
        /// <param name="patrol">the area he patrols</param>
        /// <param name="zone">his bounds for escaping</param>
        /// <param name="name">his name</param>
        public LightNinja(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys)
            :
            base(position,name,_phys)
        {
            // set health
            _health = 1;
            
            // randomize their look
            if (Game.NOVARIATION)
            {
                AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet1", "grunt_sheet1");
                InitAnimations("grunt_sheet1");
            }
            else
            {
                // Next(100) returns 0 to 99, so values 51 to 99 pass: 49 of 100 grunts get the
                // first sheet and 51 get the second.
                if (_ranGen.Next(100) > 50)
                {
                    AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet1", "grunt_sheet1");
                    InitAnimations("grunt_sheet1");
                }
                else
                {
                    AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet2", "grunt_sheet2");
                    InitAnimations("grunt_sheet2");
                }
            }

            // Set after the animations are built, so the body starts at the requested spot.
            _personBody.Position = position;

            // set our movement speed
            _maxMoveSpeed = 700.0f;

            // initialize our timer
            _waitTime = new Timer("");
            _waitTime.RunTime = 3000.0f;

            // initialize what we're doing
            if (patrol.Width > 0) // not random
            {
                // With a real patrol width the grunt walks between the rectangle's left and right
                // edges at its vertical middle.
                _pointA = new Vector2(patrol.Left, patrol.Top + (patrol.Height / 2));
                _pointB = new Vector2(patrol.Right, patrol.Top + (patrol.Height / 2));
            }
            else // random
            {
                // Random points keep 50 in from each edge of the zone. Next throws if the zone is
                // narrower than 100, because the lower bound would pass the upper.
                _pointA = new Vector2(_ranGen.Next(zone.Left + 50, zone.Right - 50), patrol.Top + (patrol.Height / 2));
                _pointB = new Vector2(_ranGen.Next(zone.Left + 50, zone.Right - 50), patrol.Top + (patrol.Height / 2));
            }

            // set the bounds - so we don't ever pass it
            _bounds = zone;

            // initialize the warning timer
            _projectileWarningTimer = new Timer("");
            _projectileWarningTimer.RunTime = 400.0f;

            // initialize the timer to not throw ninja stars as much
            _throwWait = new Timer("");
            _throwWait.RunTime = 1000.0f;
            _throwWait.Start();

            // set the collision types
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            // Only these categories register hits against the grunt's hit geometry.
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 |
                                          CollisionCategory.Cat4 |
                                          CollisionCategory.Cat5 |
                                          CollisionCategory.Cat15;
        }

        /// <summary>
        /// Get or set whether or not we're patrolling
        /// </summary>
        public bool Patrol
        {
            get
            {
                return _patrolMode;
            }
            set
            {
                _patrolMode = value;
                // Setting patrol on drops the speed cap to 120, but turning it off leaves the
                // speed as it was; the chase routine raises it again to 700.
                if (value)
                    _maxMoveSpeed = 120.0f;
            }
        }

        /// <summary>
        /// override the chase player to make them jump every once in a
        /// while if they are attacking the player and chasing them
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void _chasePlayer(float gameTime)
        {
            // set the speed
            _maxMoveSpeed = 700.0f;

            // make him jump - obviously this should be a bit less
            // common than the soldier... he is a grunt after all

            // only check the odds 50%
            if (_ranGen.Next(100) > 50)
            {
                // for checking which way he's moving
                if (_personBody.LinearVelocity.X > 100 ||
                    _personBody.LinearVelocity.X < -100 )
                {
                    // If the player is attacking and we aren't in cool-down
                    if (PlayerAttacking && _waitTimerCooldown.Expired)
                    {
                        // make sure we're in the proper range - 
                        // 100 < Position.X - PlayerPosition.X < 300
                        // for the soldier it is 125 < Position.X - PlayerPosition.X < 250
                        if ((Position.X > PlayerPosition.X + 100 &&
                            Position.X < PlayerPosition.X + 300) ||
                            (Position.X < PlayerPosition.X - 100 &&
                            Position.X > PlayerPosition.X - 300))
                        {
                            // Restart the cooldown so another jump check cannot fire until it
                            // expires again.
                            _waitTimerCooldown.Reset();
                            _waitTimerCooldown.Start();

                            // start our wait timer
                            _waitTimer.Start();

                            // start our jump timer
                            if (!_jumpTimer.Running && _onGround)
                                _jumpTimer.Start();
                        }
                    }
                }
            }

            // from there on, it's the same as the soldier
            if (PlayerPosition.X < Position.X - 50.0f)
            {
                // Stop chasing at the left edge when the player is past it, so the grunt waits at
                // the border instead of leaving its zone.
                if (Position.X < _bounds.Left + 25 &&
                    PlayerPosition.X < _bounds.Left)
                    return;
                _moveLeft(gameTime);
            }
            else if (PlayerPosition.X > Position.X + 50.0f)
            {
                // Same limit at the right edge.
                if (Position.X > _bounds.Right - 25 &&
                    PlayerPosition.X > _bounds.Right)
                    return;
                _moveRight(gameTime);
            }
            else
                _moveStop(gameTime);
        }

        /// <summary>
        /// Patrol the two points
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void _patrol(float gameTime)
        {
            // slower here, but still fairly fast
            _maxMoveSpeed = 250.0f;

            // patrol
            if (_gotoA)
            {
                // move toward point A
                if (_pointA.X < Position.X)
                    _moveLeft(gameTime);
                else if (_pointA.X > Position.X)
                    _moveRight(gameTime);
                else
                    _moveStop(gameTime);

                // once he's there tell him to wait
                if (Position.X > _pointA.X - 50 &&
                    Position.X < _pointA.X + 50)
                {
                    // Flip the target before waiting, so after the pause the grunt heads for the
                    // other point.
                    _gotoA = false;
                    _waitTime.Start();
                }
            }
            else if (!_gotoA)
            {
                // move toward point B
                if (_pointB.X < Position.X)
                    _moveLeft(gameTime);
                else if (_pointB.X > Position.X)
                    _moveRight(gameTime);
                else
                    _moveStop(gameTime);

                // once he's there tell him to wait
                if (Position.X > _pointB.X - 50 &&
                    Position.X < _pointB.X + 50)
                {
                    // Reaching B sends the grunt back toward A after the pause.
                    _gotoA = true;
                    _waitTime.Start();
                }
            }
        }

        /// <summary>
        /// move the enemy based on his settings
        /// </summary>
        /// <param name="gameTime"></param>
        protected override void _move(float gameTime)
        {
            // don't do this if we're stunned or draw is in attacks
            base._move(gameTime);
            // Moving is skipped during the stun, melee, thrown, get-up and warning states, so
            // those animations play out in place.
            if (!WaitHere && !_stunned && !_meleeTimer.Running &&
                !_thrown && !_getUpTimer.Running && !_attackWarningTimer.Running)
            {
                // if we're not patrolling, chase the player
                if (!_patrolMode && !PlayerDead && Active)
                    _chasePlayer(gameTime);
                else if (!_waitTime.Running)
                    _patrol(gameTime);
            }

            // make sure everybody stops on cue
            if (WaitHere)
                _forceStop();

            // don't let anyone leave this area
            if (!_thrown)
            {
                // Holding 20 inside each edge keeps the grunt in its zone; a thrown grunt is
                // exempt so it can still fly through a throw.
                if (_personBody.Position.X < _bounds.Left + 20)
                    _forceStop();
                if (_personBody.Position.X > _bounds.Right - 20)
                    _forceStop();
            }
        }

        /// <summary>
        /// What to do when we collide with something... that isn't the player
        /// </summary>
        /// <param name="g1"></param>
        /// <param name="g2"></param>
        /// <param name="contactList"></param>
        /// <returns></returns>
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // The base handling runs first; what follows only adds to it.
            base.OnCollision(g1, g2, contactList);
            // handle getting up after being thrown
            if (_thrown && !_thrownTimer.Running)
            {
                // The first contact after the thrown timer ends counts as landing, so get-up
                // starts from frame 0.
                _thrown = false;
                _getUpTimer.Reset();
                _getUpTimer.Start();
                _getUpAnim.CurrentFrame = 0;
            }

            // next, we must check for going too fast - collision damage
            if (_personBody.LinearVelocity.Y > 750.0f)
            {
                // A fast fall subtracts nothing from health; it only plays the fall sound and
                // knocks the grunt away.
                _health -= 0;
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", 
                    new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _knockAway();
            }

            // Returning true lets the physics engine resolve this contact.
            return true;
        }

        protected override void _attack( float gameTime, ProjectilesManager _projectileManager )
        {
            // update the timer
            _throwWait.Update(gameTime);

            // if we're in patrol mode there's nothing to do
            if (!_stunned && !PlayerDead && !_patrolMode && !_getUpTimer.Running &&
                !_thrown)
            {
                // if the player is close by stand and attack
                if (PlayerPosition.Y > Position.Y - 50 &&
                    PlayerPosition.Y < Position.Y + 50 &&
                    ( ( PlayerPosition.X < Position.X - 10 &&
                    PlayerPosition.X > Position.X - 80 ) ||
                    ( PlayerPosition.X > Position.X + 10 &&
                    PlayerPosition.X < Position.X + 80 ) ) )
                {
                    // check on the ground (therefore not flying)
                    if (_onGround)
                    {
                        // check to make sure they aren't moving
                        if (_personBody.LinearVelocity.X < 1 &&
                            _personBody.LinearVelocity.X > -1)
                        {

                            // Facing and warning only start when no slash is under way, so one
                            // slash is never cut short by a turn.
                            if (!_meleeTimer.Running)
                            {
                                // check which way we're facing
                                if (PlayerPosition.X < Position.X)
                                    _flipSprite = true;
                                else if (PlayerPosition.X > Position.X)
                                    _flipSprite = false;

                                // before we attack we give him a warning
                                if (!_attackWarningTimer.Running &&
                                    !_meleeTimer.Running && !_attackWarningTimer.Expired)
                                {
                                    // Stop dead before the warning so the player sees the wind-up
                                    // in place.
                                    _forceStop();
                                    _attackWarningTimer.Start();
                                }
                            }
                        }
                    }
                }

                // The slash fires on the update after the warning ends; the reset clears the
                // expired state so the next warning can start.
                if (_attackWarningTimer.Expired)
                {
                    _melee();
                    _attackWarningTimer.Reset();
                }
            }

            // The base attack runs last, after the warning and slash state for this frame is
            // settled.
            base._attack(gameTime, _projectileManager);
        }

        protected void _throwNinjaStar(ProjectilesManager _projectileManager)
        {
            // Restart the throw animation and projectile timer with each star.
            _throwAnim.CurrentFrame = 0;
            _projectileTimer.Reset();
            _projectileTimer.Start();

            // The spawn offset depends on facing: 32 to the left or 22 to the right, and 20 below
            // centre. Next(40) - 35 gives a vertical speed from -35 to 4.
            if( _flipSprite )
                _projectileManager.AddEnemyShuriken(
                    new Vector2(Position.X - 32, Position.Y + 20 ), _flipSprite, 
                    new Vector2(1000, _ranGen.Next( 40 ) - 35 )  );
            else
                _projectileManager.AddEnemyShuriken(
                    new Vector2(Position.X + 22, Position.Y + 20), _flipSprite,
                    new Vector2(1000, _ranGen.Next(40) - 35));
        }

        /// <summary>
        /// All animations use 150 by 125 cells. The rows are run at 0, jump at 125, idle at 250,
        /// warning and slash at 375, death and thrown at 500, get-up at 625.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            _runAnim = new Animation();
            _runAnim.Speed = 800.0f;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(000, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 000, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 000, 150, 125));
            _runAnim.Center();

            _attackWarningMelee = new Animation();
            _attackWarningMelee.Loop = false;
            _attackWarningMelee.Speed = 400.0f;
            _attackWarningMelee.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // The warning reuses the first two slash cells, so the wind-up leads straight into the
            // slash.
            _attackWarningMelee.addFrame(new Rectangle(000, 375, 150, 125));
            _attackWarningMelee.addFrame(new Rectangle(150, 375, 150, 125));
            _attackWarningMelee.Center();

            _swordSlashAnim = new Animation();
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Speed = 600.0f;
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _swordSlashAnim.Center();

            _deathAnim = new Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 1000.0f;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _deathAnim.addFrame(new Rectangle(000, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 500, 150, 125));
            _deathAnim.Center();

            _jumpAnim = new Animation();
            _jumpAnim.Loop = false;
            _jumpAnim.Speed = 2000.0f;
            _jumpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _jumpAnim.addFrame(new Rectangle(000, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(1200, 125, 150, 125));
            _jumpAnim.Center();

            _getUpAnim = new Animation();
            _getUpAnim.Loop = false;
            _getUpAnim.Speed = 250.0f;
            _getUpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _getUpAnim.addFrame(new Rectangle(000, 625, 150, 125));
            _getUpAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _getUpAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _getUpAnim.Center();

            _fallAnim = new Animation();
            _fallAnim.Loop = false;
            _fallAnim.Speed = 2000.0f;
            _fallAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _fallAnim.addFrame(new Rectangle(000, 125, 150, 125));
            _fallAnim.Center();
      

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _idleAnim.Loop = true;
            _idleAnim.Speed = 1000.0f;
            _idleAnim.Center();

            // Idle start
            _idleStart = new Animation();
            _idleStart.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleStart.addFrame(new Rectangle(300, 250, 150, 125));
            _idleStart.addFrame(new Rectangle(450, 250, 150, 125));
            _idleStart.addFrame(new Rectangle(600, 250, 150, 125));
            _idleStart.addFrame(new Rectangle(750, 250, 150, 125));
            _idleStart.Loop = false;
            _idleStart.Speed = 500.0f;
            _idleStart.Center();

            // Idle end
            _idleEnd = new Animation();
            _idleEnd.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleEnd.addFrame(new Rectangle(750, 250, 150, 125));
            _idleEnd.addFrame(new Rectangle(600, 250, 150, 125));
            _idleEnd.addFrame(new Rectangle(450, 250, 150, 125));
            _idleEnd.addFrame(new Rectangle(300, 250, 150, 125));
            _idleEnd.Loop = false;
            _idleEnd.Speed = 500.0f;
            _idleEnd.Center();

            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(000, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 500, 150, 125));
            _thrownAnim.Speed = 500.0f;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Order sets priority: slash, thrown, get-up, warning, running, jump, then idle. A grunt
        /// moving faster than 15 shows running even while jumping.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            // set the animation
            if( _meleeTimer.Running )
                _currentAnimation = _swordSlashAnim;
            else if( _thrownTimer.Running )
                _currentAnimation = _thrownAnim;
            else if( _getUpTimer.Running )
                _currentAnimation = _getUpAnim;
            else if (_attackWarningTimer.Running)
                _currentAnimation = _attackWarningMelee;
            else if (_personBody.LinearVelocity.X > 15 ||
                _personBody.LinearVelocity.X < -15 )
                _currentAnimation = _runAnim;
            else if (_jumpTimer.Running)
                _currentAnimation = _jumpAnim;
            else
                _currentAnimation = _idleAnim;

            // Death overrides every other state.
            if (_health <= 0)
                _currentAnimation = _deathAnim;

            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        /// <summary>
        /// Standard update, but update the wait time 
        /// </summary>
        public override void Update( float gameTime, ProjectilesManager _projectileManager )
        {
            // Call the base update
            base.Update(gameTime, _projectileManager);

            // update our wait time
            _waitTime.Update(gameTime);

            // call if alerted
            Alert();

            // Leaving the zone on any side marks the grunt as needing a new zone.
            if (Position.Y < _bounds.Top ||
                Position.Y > _bounds.Bottom ||
                Position.X < _bounds.Left ||
                Position.X > _bounds.Right)
            {
                // Cleared again only by CreateZone.
                NeedZone = true;
            }

            // see if he can dodge the projectile
            DodgeProjectile();
        }

        public override string ToString()
        {
            return Name + " - " + Health.ToString() + " - " +
                Position.ToString() + " - " + _bounds.ToString();
        }

        /// <summary>
        /// Fits the grunt to a new zone and sets patrol points 25 below its top.
        /// </summary>
        public override void CreateZone(Rectangle r)
        {
            base.CreateZone(r);

            // Initialize what we're doing
            if (r.Width < 500)
            {
                // A zone under 500 wide uses its full span, 25 in from each side.
                _pointA = new Vector2(_bounds.Left + 25, _bounds.Top + 25);
                _pointB = new Vector2(_bounds.Right - 25, _bounds.Top + 25);
            }
            else
            {
                // Wider zones pick each point in its own half: for a width of 800, A lands 0 to
                // 399 from the left edge and B 0 to 399 from the right.
                _pointA = new Vector2(_bounds.Left + _ranGen.Next(_bounds.Width / 2),
                                      _bounds.Top + 25 );
                _pointB = new Vector2(_bounds.Right - _ranGen.Next(_bounds.Width / 2),
                                      _bounds.Top + 25 );
            }

            NeedZone = false;
        }

        /// <summary>
        /// Alerted ninjas move all around
        /// </summary>
        public override void Alert()
        {
            // Being alerted by the base class ends patrol mode for good, until Recreate sets it
            // again.
            base.Alert();
            if (Active)
                _patrolMode = false;
        }

        /// <summary>
        /// Reuses this grunt as a new one, redoing the constructor's setup on the live object.
        /// </summary>
        public override void Recreate(Vector2 position, Rectangle patrol, 
            Rectangle zone, string name)
        {
            // call the base function
            base.Recreate(position, patrol, zone, name);

            // set health
            _health = 1;

            // randomize their look
            if (Game.NOVARIATION)
            {
                AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet1", "grunt_sheet1");
                InitAnimations("grunt_sheet1");
            }
            else
            {
                if (_ranGen.Next(100) > 50)
                {
                    AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet1", "grunt_sheet1");
                    InitAnimations("grunt_sheet1");
                }
                else
                {
                    AssetManager.Instance.AddTexture("Content/Art/People/grunt_sheet2", "grunt_sheet2");
                    InitAnimations("grunt_sheet2");
                }
            }

            // initialize what we're doing
            if (patrol.Width > 0) // not random
            {
                _pointA = new Vector2(patrol.Left, patrol.Top + (patrol.Height / 2));
                _pointB = new Vector2(patrol.Right, patrol.Top + (patrol.Height / 2));
            }
            else // random
            {
                _pointA = new Vector2(_ranGen.Next(zone.Left + 50, zone.Right - 50), patrol.Top + (patrol.Height / 2));
                _pointB = new Vector2(_ranGen.Next(zone.Left + 50, zone.Right - 50), patrol.Top + (patrol.Height / 2));
            }

            // set the bounds - so we don't ever pass it
            _bounds = zone;

            // start wait timers that need to be
            _footstepTimer.Start();
            _throwWait.Start();
            // The grunt starts with one patrol pause before it moves.
            _waitTime.Start();

            // set back to patrol
            _patrolMode = true;
        }
    }
}
