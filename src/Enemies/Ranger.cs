/*
 * Drives a ranged enemy that walks between two patrol points, then, once engaged, holds a
 * horizontal gap from the player and throws ninja stars. _move picks between _chasePlayer and
 * _patrol, _attack runs a cycle of warning then throw through _throwNinjaStar, and _setAnimation
 * picks a sprite from the same timers. Most timers are registered with the inherited
 * _timerManager, and their Running and Expired states gate one another. A running projectile or
 * warning timer freezes movement, and _throwWait spaces the throws apart. _moveLeft and _moveRight
 * hold the body 125 units inside the combat bounds, so every chase, flee or patrol step respects
 * that margin.
 */
using System.Linq;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EasyStorage;

namespace Soldier.Enemies
{
    // Keeps its distance from the player and throws ninja stars
    internal class Ranger : GenericEnemy
    {
//----------------- ------------------------------------------------------------------------
//-----------------              Attributes                                     ------------
//----------------- ------------------------------------------------------------------------

        #region Attributes

        // Points the guard walks between
        private Vector2 _pointA;
        /// <summary>
        /// Both points sit on the vertical middle of the patrol rectangle, A on its left edge and B
        /// on its right edge, and only their X values are compared in _patrol.
        /// </summary>
        private Vector2 _pointB;

        // Timers
        private Timer _waitTime;
        /// <summary>
        /// Runs 500; Update cleans up a charge once it passes a fifth of that.
        /// </summary>
        private Timer _chargeTimer;
        /// <summary>
        /// Runs 2000; _attack throws nothing while it is running.
        /// </summary>
        private Timer _chargeCooldown;
        /// <summary>
        /// Runs 2500; while it runs, _chasePlayer moves away from the player instead of holding
        /// distance.
        /// </summary>
        private Timer _fleeTimer;
        /// <summary>
        /// Runs 1000; _attack only starts a new throw warning once this has expired, and the timer
        /// restarts after each throw.
        /// </summary>
        private Timer _throwWait;

        // Which patrol mode it is in
        private bool _patrolMode;

        // Which patrol point it is heading to
        private bool _gotoA;

#endregion // attributes

// ---------------------------------------------------------------------------------------
//-----------------               Additional Accessors                           ------------
//-----------------  Description: These are accessors for local attributes,      ------------
//-----------------  visibility in and out of module is what we need             ------------
// ---------------------------------------------------------------------------------------

        #region Accessors

        public bool Patrol
        {
            // Turning patrol on also sets the move speed to 120, but _patrol and _chasePlayer
            // overwrite the speed on their next call.
            set
            {
                _patrolMode = value;
                if (value)
                {
                    _maxMoveSpeed = 120f;
                }
            }
            get
            {
                return _patrolMode;
            }
        }

        #endregion // Accessors

// ----------------------------------------------------------------------------------------
//-----------------                  Constructor                                  ------------
// ---------------------------------------------------------------------------------------

        #region Constructors

        public Ranger(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys) : base(position, name, _phys)
        {
            //Set its base attributes
             
            this._health = 1;
            AssetManager.Instance.AddTexture("Content/Art/People/ranger_sheet", "ranger");
            this.InitAnimations("ranger");

            this._personBody.Position = position;

            //Set up its wait timer
            this._maxMoveSpeed = 800f;
            _waitTime = new Timer("");
            this._waitTime.RunTime = 3000f;

            // Set up its patrol points
            this._pointA = new Vector2(patrol.Left, patrol.Top + patrol.Height / 2);
            this._pointB = new Vector2(patrol.Right, patrol.Top + patrol.Height / 2);

            // Set its combat bounds
            this._bounds = zone;

            // This timer is replaced by the managed one created further down, so it is that one
            // which _attack and _move check.
            this._projectileWarningTimer = new Timer("");
            this._projectileWarningTimer.RunTime = 400;

            // The hit geometry goes in category 12 and only collides with categories 3, 4, 5 and
            // 15.
            this._personHitGeom.CollisionCategories = FarseerGames.FarseerPhysics.CollisionCategory.Cat12;
            this._personHitGeom.CollidesWith = FarseerGames.FarseerPhysics.CollisionCategory.Cat4 | FarseerGames.FarseerPhysics.CollisionCategory.Cat5 | FarseerGames.FarseerPhysics.CollisionCategory.Cat15 | FarseerGames.FarseerPhysics.CollisionCategory.Cat3;
            
            // Setup timers
            this._chargeTimer = this._timerManager.AddTimer("Charge Timer", 500f, false);
            this._chargeCooldown = this._timerManager.AddTimer("Charge Cool Timer", 2000f, false);
            this._fleeTimer = this._timerManager.AddTimer("Flee Timer", 2500f, false);
            this._throwWait = this._timerManager.AddTimer("Throw Wait Timer", 1000f, false);
            this._projectileWarningTimer = this._timerManager.AddTimer("Projectile Warning Timer", 400f, false); 

            // Starting this now means the first throw must wait until it expires, because _attack
            // requires _throwWait.Expired.
            this._throwWait.Start();

            // These two inherited timers get short run times of 100 and 50 for this enemy.
            this._jumpTimer.RunTime = 100;
            this._attackWarningTimer.RunTime = 50;
        }

        #endregion // constructors

//-----------------------------------------------------------------------------------------------
//-----------------             Protected  Functions                              -----------------
//-----------------  Description: These are the functions accessable only in module  -----------------
//-----------------  They are where all the inportant stuff actually happens        -----------------
//-----------------------------------------------------------------------------------------------

        #region Protected Functions

        // Function to handle what the guard does when chasing the player
        protected override void _chasePlayer(float gameTime)
        {
            // Chasing uses the fast speed of 800, and _patrol drops it back to 250.
            this._maxMoveSpeed = 800f;

            // If they are fleeing from the player then move away
            if (this._fleeTimer.Running)
            {
                // If they are facing right
                if (this._flipSprite)
                {
                    // _flipSprite was set away from the player when the flee began, so true means
                    // run left; _moveLeft still stops 125 units from the left bound.
                    this._moveLeft(gameTime);

                    // If the ranger ends up on the player's far side within 150 units, and is on
                    // the ground, not idle and at least 150 from the left bound, it starts a jump.
                    if (this.Position.X > this.PlayerPosition.X && this.Position.X < this.PlayerPosition.X + 150f
                        && this._onGround && this.Position.X > this._bounds.Left + 150 && !this._idleTimer.Running)
                    {
                        // Rewinding to frame 0 makes the jump animation play from the start, and
                        // _setAnimation shows it while the jump timer runs.
                        this._jumpAnim.CurrentFrame = 0;
                        this._jumpTimer.Start();
                    }

                    // The flee ends early once the player is more than 400 to the right; otherwise
                    // it lasts until the flee timer stops running.
                    if (this.PlayerPosition.X - this.Position.X > 400f) { this._fleeTimer.Reset(); }
                }
                else
                {
                    // Mirror of the branch above: flee to the right, jump only with 150 units to
                    // spare from the right bound, and stop fleeing at a 400 gap.
                    this._moveRight(gameTime);

                    if (this.Position.X < this.PlayerPosition.X && this.Position.X > this.PlayerPosition.X - 150f
                        && this._onGround && this.Position.X < this._bounds.Right - 150 && !this._idleTimer.Running)
                    {
                        this._jumpAnim.CurrentFrame = 0;
                        this._jumpTimer.Start();
                    }

                    if (this.Position.X - this.PlayerPosition.X > 400f) { this._fleeTimer.Reset(); }
                }

            }
                // Otherwise, keep their distance
            else
            {
                // Ranger left of the player. The gap is tested in order: under 250 flee, over 500
                // close in, under 400 back off, and 400 to 500 stand still. For example, a gap of
                // 450 stops it facing right, and a gap of 300 moves it left.
                if (this.Position.X < this.PlayerPosition.X)
                {
                    if (this.PlayerPosition.X - this.Position.X < 250f)
                    {
                        // Returning straight away means the flee movement begins on the next call,
                        // when the Running check above sees the timer.
                        this._fleeTimer.Start();
                        // Facing is set away from the player (flipped means facing left), and
                        // the fleeing branch moves according to this flag.
                        this._flipSprite = true;
                        return;
                    }
                    else if (this.PlayerPosition.X - this.Position.X > 500f)
                    {
                        this._moveRight(gameTime);
                        return;
                    }
                    else if (this.PlayerPosition.X - this.Position.X < 400f)
                    {
                        this._moveLeft(gameTime);
                        return;
                    }

                    // In the 400 to 500 band it stops and faces the player (not flipped, so facing
                    // right).
                    this._moveStop(gameTime);
                    this._flipSprite = false;
                    return;
                }
                else if (this.Position.X > this.PlayerPosition.X)
                {
                    // Ranger right of the player: the same bands with left and right swapped, and
                    // the idle pose faces left.
                    if (this.Position.X - this.PlayerPosition.X < 250f)
                    {
                        this._fleeTimer.Start();
                        this._flipSprite = false;
                        return;
                    }
                    else if (this.Position.X - this.PlayerPosition.X > 500f)
                    {
                        this._moveLeft(gameTime);
                        return;
                    }
                    else if (this.Position.X - this.PlayerPosition.X < 400f)
                    {
                        this._moveRight(gameTime);
                        return;
                    }

                    this._moveStop(gameTime);
                    this._flipSprite = true;
                    return;
                }
                else
                {
                    // With both X values exactly equal, the ranger drops back into patrol mode,
                    // which _move and _attack then treat as not engaged.
                    this._patrolMode = true;
                }
            }
        }

        // Function to handle when the guard is on patrol 
        protected override void _patrol(float gameTime)
        {
            // Patrol walks at 250; if X equals the target X exactly it stops.
            this._maxMoveSpeed = 250f;

            if (this._gotoA)
            {
                if (this._pointA.X < this.Position.X)
                {
                    this._moveLeft(gameTime);
                }
                else if (this._pointA.X > this.Position.X)
                {
                    this._moveRight(gameTime);
                }
                else
                {
                    this._moveStop(gameTime);
                }

                // Arriving within 50 units either side of A switches the target to B and restarts
                // the 3000 wait timer. _move skips _patrol while that runs, so the ranger pauses
                // at each end.
                if (this.Position.X > this._pointA.X - 50f && this.Position.X < this._pointA.X + 50f)
                {
                    this._gotoA = false;
                    this._waitTime.Reset();
                    this._waitTime.Start();
                }
            }
            else if (!this._gotoA)
            {
                if (this._pointB.X < this.Position.X)
                {
                    this._moveLeft(gameTime);
                }
                else if (this._pointB.X > this.Position.X)
                {
                    this._moveRight(gameTime);
                }
                else
                {
                    this._moveStop(gameTime);
                }

                // For example, with B at X 500, any X between 450 and 550 (exclusive) counts as
                // arrival.
                if (this.Position.X > this._pointB.X - 50f && this.Position.X < this._pointB.X + 50f)
                {
                    this._gotoA = true;
                    this._waitTime.Reset();
                    this._waitTime.Start();
                }
            }
        }

        // Function to handle movement based on the player position
        protected override void _move(float gameTime)
        {
            // Handle movement if it is not blocked by actions
            if (!this._stunned && !this._meleeTimer.Running && !this._projectileTimer.Running && !this._thrown
                && !this._getUpTimer.Running && !_projectileWarningTimer.Running && !this._attackWarningTimer.Running)
            {
                // Determine if it needs to patrol or go chase the player.
                if (!this._patrolMode && !this.PlayerDead && this.Active)
                {
                    // Chasing needs patrol mode off, a live player and an active enemy; a dead
                    // player or an inactive enemy falls through to patrolling instead.
                    this._chasePlayer(gameTime);
                }
                else if (!this._waitTime.Running)
                {
                    this._patrol(gameTime);
                }
            }
            
            // _waitTime was built directly rather than through _timerManager, so it is advanced
            // here on every call, even while movement is blocked.
            this._waitTime.Update(gameTime);

            // The base call always runs, whatever branch was taken above.
            base._move(gameTime);
        }

        // Handle Collision for enemy specific tings
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Always call the base collision checking or the enemy will no longer
            // be able to take damage from the player
            base.OnCollision(g1, g2, contactList);

            // If an enemy that has been thrown crashes into anything undo the throw
            if (this._thrown && !this._thrownTimer.Running)
            {
                // A thrown enemy that hits something after its thrown timer has stopped goes into
                // the get-up state, which blocks _move and _attack until the get-up timer ends.
                this._thrown = false;
                this._getUpTimer.Reset();
                this._getUpTimer.Start();
                this._getUpAnim.CurrentFrame = 0;
            }

            // Play fall damage effects if too high speed on landing
            if (this._personBody.LinearVelocity.Y > 750f)
            {
                // The sound plays at the body's world position, with a Z of 0.
                AudioManager.Instance.PlaySound(
                    "PeopleSounds",
                    "Fall Damage",
                    new Vector3(this._personBody.Position.X, this._personBody.Position.Y, 0f)
                    );

                // A vertical speed above 750 on contact both plays the sound and knocks the enemy
                // away.
                this._knockAway();
            }

            // Returning true lets Farseer go on handling the contact as a normal collision.
            return true;
        }

        //Function to handle the guard attacking the player
        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            // A throw can only begin while engaged, on the ground, not stunned, thrown or getting
            // up, with no cooldown or throw in progress, and inside the combat area.
            if (!this._stunned && !this.PlayerDead && !this._patrolMode && !this._getUpTimer.Running && !this._thrown && this._onGround
                && !this._chargeCooldown.Running && !this._projectileTimer.Running && this.InCombatArea())
            {
                // It only turns toward a player more than 300 units away horizontally. Inside that
                // range the facing stays as _chasePlayer left it and no new warning starts.
                if (this.PlayerPosition.X < this.Position.X - 300 )
                {
                    this._flipSprite = true;

                        // The not-Expired check stops a warning that has already finished from
                        // being restarted before the throw below consumes it.
                        if (!this._projectileWarningTimer.Running &&
                            !this._meleeTimer.Running && !this._projectileWarningTimer.Expired
                            && this._throwWait.Expired)
                        {
                            this._projectileWarningTimer.Start();
                        }
                    
                }
                else if (this.PlayerPosition.X > this.Position.X + 300)
                {
                    this._flipSprite = false;

                        if (!this._projectileWarningTimer.Running &&
                            !this._meleeTimer.Running && !this._projectileWarningTimer.Expired
                            && this._throwWait.Expired)
                        {
                            this._projectileWarningTimer.Start();
                        }
                    
                }

                // This is checked apart from the facing branches, so a finished warning still
                // fires even if the player has since moved within 300 units. For example, once the
                // 400 warning is done the star is thrown, the warning is cleared and the 1000
                // throw wait begins again.
                if (this._projectileWarningTimer.Expired)
                {
                    this._throwNinjaStar(_projectileManager);
                    this._projectileWarningTimer.Reset();
                    this._throwWait.Start();
                }
            }

            // The inherited attack logic still runs after the ranger's own throw handling.
            base._attack(gameTime, _projectileManager);
        }

#region Animation
        /***************************************************************/
        /* Animation Parameters Loading                                */
        /***************************************************************/
        protected override void InitAnimations(string _filename)
       {
           // Run Animation
           this._runAnim = new Animation();
           // Every frame is a 150 by 125 cell on one sheet. Rows start at Y 0 for run, 125 for
           // jump, 250 for idle, 375 for throw, 500 for death and 625 for get-up.
           this._runAnim.Speed = 800f;
           this._runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           this._runAnim.addFrame(new Rectangle(0, 0, 150, 125));
           this._runAnim.addFrame(new Rectangle(150, 0, 150, 125));
           this._runAnim.addFrame(new Rectangle(300, 0, 150, 125));
           this._runAnim.addFrame(new Rectangle(450, 0, 150, 125));
           this._runAnim.addFrame(new Rectangle(600, 0, 150, 125));
           this._runAnim.addFrame(new Rectangle(750, 0, 150, 125));
           this._runAnim.addFrame(new Rectangle(900, 0, 150, 125));
           this._runAnim.Center();

           // Attack Warning
           this._attackWarningMelee = new Animation();
           this._attackWarningMelee.Loop = false;
           this._attackWarningMelee.Speed = 400f;
           this._attackWarningMelee.TheTexture = AssetManager.Instance.GetTexture(_filename);
           // The warning pose reuses the first two cells of the throw row.
           this._attackWarningMelee.addFrame(new Rectangle(0, 375, 150, 125));
           this._attackWarningMelee.addFrame(new Rectangle(150, 375, 150, 125));
           this._attackWarningMelee.Center();

           // Throw Animation
           this._throwAnim = new Animation();
           this._throwAnim.Loop = false;
           this._throwAnim.Speed = 600f;
           this._throwAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           this._throwAnim.addFrame(new Rectangle(0, 375, 150, 125));
           this._throwAnim.addFrame(new Rectangle(150, 375, 150, 125));
           this._throwAnim.addFrame(new Rectangle(300, 375, 150, 125));
           this._throwAnim.addFrame(new Rectangle(450, 375, 150, 125));
           this._throwAnim.addFrame(new Rectangle(600, 375, 150, 125));
           this._throwAnim.addFrame(new Rectangle(750, 375, 150, 125));
           this._throwAnim.addFrame(new Rectangle(900, 375, 150, 125));
           this._throwAnim.Center();

           // Death Animation
           this._deathAnim = new Animation();
           this._deathAnim.Loop = false;
           this._deathAnim.Speed = 1000f;
           this._deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           this._deathAnim.addFrame(new Rectangle(0, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(150, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(300, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(450, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(600, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(750, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(900, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(1050, 500, 150, 125));
           this._deathAnim.addFrame(new Rectangle(1200, 500, 150, 125));
           this._deathAnim.Center();

           // Jump Animation
           this._jumpAnim = new Animation();
           this._jumpAnim.Loop = false;
           this._jumpAnim.Speed = 700f;
           this._jumpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           this._jumpAnim.addFrame(new Rectangle(0, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(150, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(300, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(450, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(600, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(750, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(900, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(1050, 125, 150, 125));
           this._jumpAnim.addFrame(new Rectangle(1200, 125, 150, 125));
           this._jumpAnim.Center();

           // Get Up Animation
           this._getUpAnim = new Animation();
           this._getUpAnim.Loop = false;
           this._getUpAnim.Speed = 250f;
           this._getUpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           this._getUpAnim.addFrame(new Rectangle(0, 625, 150, 125));
           this._getUpAnim.addFrame(new Rectangle(150, 625, 150, 125));
           this._getUpAnim.addFrame(new Rectangle(300, 625, 150, 125));
           this._getUpAnim.Center();

           // Fall "animation"
           this._fallAnim = new Animation();
           this._fallAnim.Loop = false;
           this._fallAnim.Speed = 2000f;
           this._fallAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           // Falling shows a single still cell, the first jump frame.
           this._fallAnim.addFrame(new Rectangle(0, 125, 150, 125));
           this._fallAnim.Center();

           // Idle Animation
           this._idleAnim = new Animation();
           this._idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           this._idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
           this._idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
           this._idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
           this._idleAnim.addFrame(new Rectangle(450, 250, 150, 125));
           this._idleAnim.addFrame(new Rectangle(600, 250, 150, 125));
           this._idleAnim.addFrame(new Rectangle(750, 250, 150, 125));
           this._idleAnim.Loop = true;
           this._idleAnim.Speed = 1000f;
           this._idleAnim.Center();

           // Thrown Animation
           this._thrownAnim = new Animation();
           this._thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
           // Thrown reuses the nine cells of the death row, at a different speed.
           this._thrownAnim.addFrame(new Rectangle(0, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(150, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(300, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(450, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(600, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(750, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(900, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(1050, 500, 150, 125));
           this._thrownAnim.addFrame(new Rectangle(1200, 500, 150, 125));
           this._thrownAnim.Speed = 500f;
           this._thrownAnim.Loop = false;
           this._thrownAnim.Center();

           // Set to idle as default
           this._currentAnimation = this._idleAnim;
       }

        /***************************************************************/
        /* _setAnimation                                               */
        /***************************************************************/
        protected override void _setAnimation(float gameTime)
        {
            // Jumping
            if (this._jumpTimer.Running)
            {
                // Branches are in priority order, so for example a running jump timer wins over a
                // throw, and a throw wins over being thrown.
                this._currentAnimation = this._jumpAnim;
            }
                // Attacking
            else if (this._projectileTimer.Running)
            {
                this._currentAnimation = this._throwAnim;
            }
                // Thrown
            else if (this._thrownTimer.Running)
            {
                this._currentAnimation = this._thrownAnim;
            }
                // Getting up after being thrown
            else if (this._getUpTimer.Running)
            {
                this._currentAnimation = this._getUpAnim;
            }

            // Warning for attack
            else if (this._projectileWarningTimer.Running)
            {
                this._currentAnimation = this._attackWarningMelee;
            }
                // Not on ground need jump/fall animation
            else if (!this._onGround)
            {
                // While airborne without a jump timer, the jump animation is rewound to its first
                // frame on every call.
                this._jumpAnim.CurrentFrame = 0;
                this._currentAnimation = this._jumpAnim;
            }
                // Check movement speed to know whether to play running or stationary animation
            else if (this._personBody.LinearVelocity.X > 15f || this._personBody.LinearVelocity.X < -15f)
            {
                this._currentAnimation = this._runAnim;
            }
                // Default to stationary/idle animation
            else
            {
                this._currentAnimation = this._idleAnim;
            }

            // Death overrides whatever was chosen above.
            if (this._health <= 0)
            {
                this._currentAnimation = this._deathAnim;
            }

            // Facing is applied last, so every chosen animation follows _flipSprite.
            this._currentAnimation.FlipHorizontal = this._flipSprite;
        }
#endregion // animation parameters

        // Function to update the guard
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // Call base update functions
            base.Update(gameTime, _projectileManager);

            // Alert Each other
            this.Alert();

            // Handle enemy charge
            if (this._chargeTimer.ElapsedTime > this._chargeTimer.RunTime / 5)
            {
                this._meleeBody.Enabled = false;
                this._personHitGeom.CollisionEnabled = true;
                this._chargeTimer.Reset();
            }

            #region Dodging

            // Dodging runs after the base update, the alert and the charge cleanup on every
            // update.
            this.DodgeProjectile();
            #endregion
        }

        // Function to move left
        protected override void _moveLeft(float gameTime)
        {
            // For example, with a left bound of 0 it still moves at X 130 but stops at X 120.
            // Because the ranger's flee, chase and patrol moves all go through here, it cannot
            // pass this margin.
            if (this.Position.X - this._bounds.Left > 125f)
            {
                base._moveLeft(gameTime);
            }
            else
            {
                this._moveStop(gameTime);
            }
        }

        // Function to move right
        protected override void _moveRight(float gameTime)
        {
            // Same 125-unit margin on the right bound.
            if ((this._bounds.Right - this.Position.X) > 125f)
            {
                base._moveRight(gameTime);
            }
            else
            {
                this._moveStop(gameTime);
            }
        }

        // Function to throw a ninja star
        protected void _throwNinjaStar(ProjectilesManager _projectileManager)
        {
            // Restarting the projectile timer blocks movement and new attacks, and makes
            // _setAnimation show the throw from its first frame.
            this._throwAnim.CurrentFrame = 0;
            this._projectileTimer.Reset();
            this._projectileTimer.Start();

            if (this._flipSprite)
            {
                // The star spawns 32 units left of the body when facing left, or 22 right when
                // facing right, and 20 units lower in both cases. The facing flag goes with a
                // velocity whose X part is always positive. The Y part is a draw from Next(40)
                // less 35, so a draw of 10 gives -25.
                _projectileManager.AddEnemyShuriken(new Vector2(Position.X - 32, Position.Y + 20),
                _flipSprite, new Vector2(_ranGen.Next(1200, 1800),
                _ranGen.Next(40) - 35));
            }
            else
            {
                _projectileManager.AddEnemyShuriken(new Vector2(Position.X + 22, Position.Y + 20),
                _flipSprite, new Vector2(_ranGen.Next(1200, 1800),
                _ranGen.Next(40) - 35));
            }
        }

#endregion // protected functions
    }
}
