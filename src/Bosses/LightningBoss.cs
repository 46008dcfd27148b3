using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

//Updated 17 January 2013.

namespace Soldier.Bosses
{
    /// <summary>
    /// Boss fighter built on Person. Each frame it picks chase or one of three attacks, and after
    /// every second hit it vanishes and reappears at the next entry of _locations.
    /// </summary>
    class LightningBoss : Person
    {
        //simple physics
        public Vector2 PlayerPosition = new Vector2();

        /// <summary>
        /// NONE goes with State.CHASE, so no attack branch in _attack fires while the boss chases.
        /// </summary>
        private enum Attack //options for derived boss' attack
        {
            SLASH,
            BALL,
            LIGHNING,
            NONE
        }

        //variables
        private State _myState;
        private Attack _myAttack;

        //animations
        private Animation _swordSlashAnim2; //slash attack animation
        private Animation _ballAttackAnim; //ball attack animation
        private Animation _lightningAttackAnim; //lightning attack animation
        private Animation _laughAnim; //laughing animation
        private Animation _stunAnim; //being stunned animation
        private Animation _vanishAnim; //boss vanishing animation

        //timers
        private Timer _ballAttackTimer; //cool down timer for ball attack
        private Timer _lightningAttackTimer; //cool down timer for lightning attack
        private Timer _rangedCooloff; //cool down timer in between ranged attacks
        private Timer _stunTimer; //timer when boss gets stunned
        private Timer _attackCooler; //timer in between attacks
        private Timer _moveSpot; //cool down timer for boss disappearing and starting attack eiter air or ground
        private Timer _vanishTimer; //timer for boss disappearing

        //other variables
        private int _stunCount; //how many times the boss has been hit
        public DrawableSquare Hitbox; //hitbox for health bar
        public DrawableSquare AttackBox; //melee attack hitbox
        public bool GiveHealth; //only to give health back
        /// <summary>
        /// Teleport targets, taken in array order. _nextLocation indexes this array and _bounds
        /// together, so both must keep the same length.
        /// </summary>
        private Vector2[] _locations; //location for locations
        /// <summary>
        /// Horizontal movement limits for each location: X is the leftmost and Y the rightmost
        /// position the boss will walk to while chasing there.
        /// </summary>
        private Vector2[] _bounds; //how the boss moves around
        /// <summary>
        /// -1 means the boss has not teleported yet, so _move uses the fixed starting limits
        /// instead of _bounds.
        /// </summary>
        private int _nextLocation = -1; //next location to go to 
        /// <summary>
        /// Gates both chasing in _move and attack selection in Update; while false the boss only
        /// stands and plays idle or hit reactions.
        /// </summary>
        public bool CanAttack;

        public LightningBoss(PhysicsManager _phys)
            : base(_phys)
        {
            //load the texture
            AssetManager.Instance.AddTexture("Content/Art/Bosses/lightning_sheet", "lightning_sheet");
            InitAnimations("lightning_sheet");

            _health = 10; //set starting health

            _personBody.Enabled = true; //make sure physics is on
            _personBody.IgnoreGravity = false; //make sure gravity is on

            //Make sure Person's Hitgeom doesn't collide with melee attacks
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            // These categories are overwritten a few lines below, so they are not the ones in
            // effect.
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;
            _canMoveLeft = true;  //Person class default is moving Right, Boss starts left, so need to update it
            _canMoveRight = true;


            // also set other projectile collisions up here
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, 0.1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40, 40);
            // Sensor only: the melee box reports contacts but never pushes anything physically.
            _meleeGeom.CollisionResponseEnabled = false;
            // Disabled until a slash runs, so the box does not hit while the boss is idle.
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += MeleeCollision;

            //The melee attack hitbox collides with Emeny Melees, cat 19
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            //Make sure the boss' hitbox doesn't collide the enemy's melee attack
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            // These values replace the earlier assignment and are the ones the hit geometry
            // actually uses.
            _personHitGeom.CollidesWith = CollisionCategory.Cat4 | CollisionCategory.Cat15 | CollisionCategory.Cat16;

            // Hit geometry starts on the boss; Update keeps it there every frame after base.Update
            // has moved the body.
            _personHitGeom.Body.Position = Position; //initialize person hitgeom position

            //~~~!!!You can define these here, or in _setAnimation (see animation section in person.cs)
            _meleeTimer.RunTime = 400; // 0.4 seconds

            _maxMoveSpeed = 250; //set faster movement speed

            _lightningAttackTimer = _timerManager.AddTimer("", 1000, false); //create timer
            _ballAttackTimer = _timerManager.AddTimer("", 1000, false); //create timer
            // Sets how often a ranged attack may be chosen: at most once every 2.5 seconds,
            // whether the roll picks an attack or not.
            _rangedCooloff = _timerManager.AddTimer("", 2500, false); //create timer
            _stunTimer = _timerManager.AddTimer("", 1000, false); //create timer
            _attackCooler = _timerManager.AddTimer("", 1000, false); //create timer
            // Delay between the second hit and the start of the vanish, so the knock-back plays
            // before the boss disappears.
            _moveSpot = _timerManager.AddTimer("", 1000, false); //create timer
            // Length of the vanish. The boss is immune to damage and does not choose attacks while
            // it runs, then teleports when it expires.
            _vanishTimer = _timerManager.AddTimer("", 500, false); //create timer
            
            Hitbox = new DrawableSquare(_meleeBody.Position, Vector2.One *40); //create hitbox
            AttackBox = new DrawableSquare(_meleeBody.Position, new Vector2(_meleeGeom.AABB.Width, _meleeGeom.AABB.Height)); //for testing
            AttackBox.Tint = new Color(255, 0, 0, 255);

            //create the locations and see which ones can be traveled to
            _locations = new Vector2[4];
            // The four teleport spots, taken in order after each vanish: left, lower middle,
            // right, upper middle.
            _locations[0] = new Vector2(-500, 50);
            _locations[1] = new Vector2(760,460);
            _locations[2] = new Vector2(2000, 50);
            _locations[3] = new Vector2(750, -100);

            //Can each location move past the specified bounds
            _bounds = new Vector2[4];
            // Each entry pairs with the location at the same index. For example, after teleporting
            // to (2000, 50) the boss chases only between X 1750 and 2200.
            _bounds[0] = new Vector2(-780, -200);
            _bounds[1] = new Vector2(-250, 1700);
            _bounds[2] = new Vector2(1750,2200);
            _bounds[3] = new Vector2(25,1500);
        }


        //Initialize Animations here - use the "filename" parameter to swtich between a left facing or right facing animation in sheet
        protected override void InitAnimations(string _filename)
        {
            //if the boss is attack with sword, start the animation
            _swordSlashAnim = new Animation();
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // Frames are 150x125 cells on one sheet. The Y offset selects the row, so row 125
            // holds the first slash.
            _swordSlashAnim.addFrame(new Rectangle(0, 125, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _swordSlashAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _swordSlashAnim.Speed = 350f;
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Center(); //Make sure the sprite is centered!

            //if the boss attacks with sword, start that animation
            _swordSlashAnim2 = new Animation();
            _swordSlashAnim2.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim2.addFrame(new Rectangle(0, 500, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _swordSlashAnim2.addFrame(new Rectangle(150, 500, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(300, 500, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(450, 500, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(600, 500, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(750, 500, 150, 125));
            _swordSlashAnim2.addFrame(new Rectangle(900, 500, 150, 125));
            _swordSlashAnim2.Speed = 250f;
            _swordSlashAnim2.Loop = false;
            _swordSlashAnim2.Center(); //Make sure the sprite is centered

            //if the boss attacks with ball, start that animation
            _ballAttackAnim = new Animation();
            _ballAttackAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _ballAttackAnim.addFrame(new Rectangle(0, 250, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _ballAttackAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _ballAttackAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _ballAttackAnim.Speed = 200f;
            _ballAttackAnim.Loop = false;
            _ballAttackAnim.Center(); //Make sure the sprite is centered

            //if the boss attacks with lightning, start that animation
            _lightningAttackAnim = new Animation();
            _lightningAttackAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _lightningAttackAnim.addFrame(new Rectangle(0, 625, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _lightningAttackAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(450, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(600, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(750, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(900, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(1050, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(1200, 625, 150, 125));
            _lightningAttackAnim.addFrame(new Rectangle(1350, 625, 150, 125));
            _lightningAttackAnim.Speed = 800f;
            _lightningAttackAnim.Loop = false;
            _lightningAttackAnim.Center(); //Make sure the sprite is centered

            //if the boss laughs, start that animation
            _laughAnim = new Animation();
            _laughAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _laughAnim.addFrame(new Rectangle(0, 1125, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _laughAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _laughAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _laughAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _laughAnim.Speed = 200f;
            _laughAnim.Loop = false;
            _laughAnim.Center(); //Make sure the sprite is centered

            //if the boss is stunned, start the animation
            _stunAnim = new Animation();
            _stunAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _stunAnim.addFrame(new Rectangle(0, 1250, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _stunAnim.addFrame(new Rectangle(150, 1250, 150, 125));
            _stunAnim.addFrame(new Rectangle(300, 1250, 150, 125));
            _stunAnim.addFrame(new Rectangle(450, 1250, 150, 125));
            _stunAnim.Speed = 200f;
            _stunAnim.Loop = false;
            _stunAnim.Center(); //Make sure the sprite is centered

            //if the boss idles, start that animation
            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0,0, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Speed = 400f;
            _runAnim.Center(); //Make sure the sprite is centered

            //if the boss dies, start that animation
            _deathAnim = new Animation();
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // Death and thrown reuse row 1125 with the laugh frames and continue to nine frames.
            _deathAnim.addFrame(new Rectangle(0, 1125, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _deathAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 1125, 150, 125));
            _deathAnim.Speed = 400f;
            _deathAnim.Loop = false;
            _deathAnim.Center(); //Make sure the sprite is centered

            //if the boss is thrown, start that animation
            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(0, 1125, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _thrownAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _thrownAnim.addFrame(new Rectangle(1200, 1125, 150, 125));
            _thrownAnim.Speed = 400f;
            _thrownAnim.Loop = false;
            _thrownAnim.Center(); //Make sure the sprite is centered

            //if the boss idles, start that animation
            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 1500, 150, 125));
            _idleAnim.addFrame(new Rectangle(900, 1500, 150, 125));
            _idleAnim.Center(); //Make sure the sprite is centered
            _idleAnim.Loop = true;
            _idleAnim.Speed = 600f;

            //if the boss vanishes, start that animation
            _vanishAnim = new Animation();
            _vanishAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _vanishAnim.addFrame(new Rectangle(0, 1375, 150, 125)); //facing left, remember to divide by two so the hitbox doesn't go past the sprite
            _vanishAnim.addFrame(new Rectangle(150, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(300, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(450, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(600, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(750, 1375, 150, 125));
            _vanishAnim.addFrame(new Rectangle(900, 1375, 150, 125));
            _vanishAnim.Center(); //Make sure the sprite is centered
            _vanishAnim.Loop = false;
            _vanishAnim.Speed = 500f;

            // Run is the starting animation until the first _setAnimation call picks one by
            // priority.
            _currentAnimation = _runAnim; //set the current animation
        }

        //set the current animation the person should be playing
        protected override void _setAnimation(float gameTime)
        {
            //set the animation for whatever attack it is
            if(_vanishTimer.Running)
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
            else if ((_personBody.LinearVelocity.X > 15 || _personBody.LinearVelocity.X < -15) )
            {
                _currentAnimation = _runAnim;
            }
            else if(_jumpTimer.Running)
            {
                _currentAnimation = _jumpAnim;
            }
            else
            {
                _currentAnimation = _idleAnim;
            }

            // Checked after the chain so that death always wins, even while a timer is still
            // running.
            if (_health <= 0)
            {
                _currentAnimation = _deathAnim;
            }
            // The sheet faces left, so _flipSprite true mirrors it to face right.
            _currentAnimation.FlipHorizontal = _flipSprite; //flipped based on direction
            
        }

        //move the boss
        protected override void _move(float gameTime)
        {
            //if looking right
            if (_flipSprite)
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X - 40, _personBody.Position.Y - 15); //set melee area to the left of boss
            }
            else //if looking left
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X + 40, _personBody.Position.Y - 15); //set melee are to the right of boss
            }

            // Chasing needs all three: chase state, no attack, stun or vanish timer running, and
            // CanAttack set. Otherwise the boss is stopped every frame.
            if(_myState == State.CHASE && _canMove() && CanAttack) //if boss is in the chase state, not getting stunned, and the person can move
            {
                if (_nextLocation == -1) //starting location
                {
                    // The 25-unit gap on each side stops the boss from oscillating when the player
                    // is nearly level with it. Before any teleport it is kept between X -200 and
                    // 1700.
                    if (PlayerPosition.X < Position.X - 25 && Position.X > -200) //if the player is X + 25 and not out of bounds
                    {
                        _moveLeft(gameTime); //move boss left
                    }
                    else if (PlayerPosition.X > Position.X + 25 && Position.X < 1700) //if the player is to the air X - 25 
                    {
                        _moveRight(gameTime); //move boss right
                    }
                    else
                    {
                        _moveStop(gameTime); //stop the boss
                    }
                }
                else //other locations
                {
                    // After a teleport the walk limits come from the entry in _bounds for the
                    // current location.
                    if (PlayerPosition.X < Position.X - 25 && Position.X > _bounds[_nextLocation].X) //if the player is X - 25 
                    {
                        _moveLeft(gameTime); //move boss left
                    }
                    else if (PlayerPosition.X > Position.X + 25 && Position.X < _bounds[_nextLocation].Y) //if the player is to the air X + 25 
                    {
                        _moveRight(gameTime); //move boss right
                    }
                    else
                    {
                        _moveStop(gameTime); //stop the boss
                    }
                }
            }
            else //if boss is it in chase state, is being stunned, or the person cant move
            {
                _moveStop(gameTime); //stop the boss
            }
        }

        //decide which attack the boss should do
        private void _decideAttack()
        {
            //if the player is within the Y position of the boss
            if (PlayerPosition.Y > Position.Y - 50 && PlayerPosition.Y < Position.Y + 50)
            {
                //if the player is in melee range
                if (PlayerPosition.X > Position.X - 150 && PlayerPosition.X < Position.X + 150)
                {
                    _myState = State.ATTACK; //set the state to attack
                    _myAttack = Attack.SLASH; //set the attack to melee
                }
                //if the player is in ranged area
                else if ((PlayerPosition.X > Position.X + 250 && PlayerPosition.X <  Position.X + 400) ||
                            PlayerPosition.X < Position.X - 250 && PlayerPosition.X > Position.X - 400)
                {
                    //if the ranged attack isnt still on cool down
                    if(!_vanishTimer.Running && !_rangedCooloff.Running)
                    {
                        // Starts whether or not an attack is then chosen, so a failed roll still
                        // blocks the next ranged try for 2.5 seconds.
                        _rangedCooloff.Start(); //start the ranged cool down
                        //79% chance of going into attack state
                        if (_ranGen.Next(100) > 20)
                        {
                            //if the player is near don't do the ball attack
                            if (PlayerPosition.X > Position.X + 300 || PlayerPosition.X < Position.X - 300)
                            {
                                _myState = State.ATTACK; //set the state to attack
                                _myAttack = Attack.BALL; //set the attack to ball
                            }
                            //otherwise lightning attack
                            else
                            {
                                _myState = State.ATTACK; //set the state to attack
                                _myAttack = Attack.LIGHNING; //set the attack to lightning
                            }
                        }
                        else //21% chance
                        { //go into chase stance
                            _myState = State.CHASE; //set the state to chase
                            _myAttack = Attack.NONE; //set the attack to none
                        }
                    }
                    else //if on cool down
                    { //go into chase stance
                        _myState = State.CHASE; //set the state to chase
                        _myAttack = Attack.NONE; //set the attack to none
                    }
                }
                else //if not in either area
                { //go into chase stance
                    _myState = State.CHASE; //set the state to chase
                    _myAttack = Attack.NONE; //set the attack to none
                }
            }
            else //if the player isnt in Y area
            { //go into chase stance
                _myState = State.CHASE; //set the state to chase
                _myAttack = Attack.NONE; //set the attack to none
            }
        }

        //the boss attacking
        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            // Attacks only start on the ground, with no stun and no cool-down running.
            // _attackCooler is started only by a slash, so ranged attacks can follow without it.
            if (_myState == State.ATTACK && !_stunTimer.Running && _onGround && !_attackCooler.Running) //if boss is in attack states, isnt getting stunned, on the ground, and doesnt have attack cool down
            {
                if (_myAttack == Attack.SLASH && !_meleeTimer.Running) //melee attack trigger
                {
                    // Turns to face the player before attacking. When X is exactly equal the
                    // current facing is kept.
                    if (PlayerPosition.X < Position.X)
                    {
                        _flipSprite = true;
                    }
                    else if (PlayerPosition.X > Position.X)
                    {
                        _flipSprite = false;
                    }
                    _melee(); //melee attack
                }
                if (_myAttack == Attack.LIGHNING && !_lightningAttackTimer.Running) //ranged lightning attack trigger
                {
                    if (PlayerPosition.X < Position.X)
                    {
                        _flipSprite = true;
                    }
                    else if (PlayerPosition.X > Position.X)
                    {
                        _flipSprite = false;
                    }
                    _lightningAttack(_projectileManager); //lightning attack
                }
                if (_myAttack == Attack.BALL && !_ballAttackTimer.Running) //ranged ball attack trigger
                {
                    if (PlayerPosition.X < Position.X)
                    {
                        _flipSprite = true;
                    }
                    else if (PlayerPosition.X > Position.X)
                    {
                        _flipSprite = false;
                    }
                   _ballAttack(_projectileManager); //ball attack
                }
                // Runs whenever the attack gate is open, even when no branch above fired this
                // frame.
                base._attack(gameTime,_projectileManager); //boss attack
            }
        }

        //when the boss takes damage
        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // The boss cannot be damaged while vanishing, and the hit is not counted.
            if (!_vanishTimer.Running)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0f));
                Game.SHOWHIT = true;
                Game.SHOWHITLOC = Position;
                _stunTimer.Start(); //start the stun
                _stunCount++; //add to the amount of times the boss has taken damage
                // Restarts the stun animation from its first frame, so each hit replays it fully.
                _stunAnim.CurrentFrame = 0; //stun animation
                _health--; //take off health from boss
                // Every second hit cancels the stun, knocks the boss back away from its facing and
                // schedules a vanish through _moveSpot. For example, hits 2, 4 and 6 each lead to
                // a teleport.
                if (_stunCount >= 2)
                {
                    _flipKnock = !_flipSprite; //stun the boss
                    _stunCount = 0; //set the count back to 0
                    _stunTimer.Reset();
                    _knockAway(); 
                    _moveSpot.Start(); //start the timer for the boss's move spot (ground/air)
                }
            }
            // Returning true lets the contact count, so the attacking melee also registers the
            // hit.
            return true; //needed for melee
        }

        //when the enemies melee attack collides with something
        protected override bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            return true; //needed for basic attack
        }

        //update the boss
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager); //call the boss' update

            // The flag is only cleared; no health is added here.
            if (GiveHealth) //Add health back to boss for testing
            {                
                GiveHealth = false; 
            }
            if (!_vanishTimer.Running && CanAttack) //if the boss isnt vanishing
            {
                _decideAttack(); //boss can now attack
            }

            // Must run after base.Update so the hit geometry follows this frame's body position.
            _personHitGeom.Body.Position = Position; //melee attack is facing the direction the boss is going      
            Hitbox.Position = _personHitBody.Position; //make the hitbox be the position of the boss 
            AttackBox.Position = _meleeBody.Position; //string attack box is wherever the boss currently is

            //show the attackBox when the boss is attacking
            if (!_meleeTimer.Running) //if the slash isnt attack
            {
                // Alpha 0 hides the debug attack box outside a slash; alpha 255 shows it while the
                // slash timer runs.
                AttackBox.Tint = new Color(255, 0, 0, 0); //set the tint to transparent
            }
            else
            {
                AttackBox.Tint = new Color(255, 0, 0, 255); //set the tint to visible
            }

            //if the boss expires it move spot cooldown and isnt thrown
            if (_moveSpot.Expired && !_thrownTimer.Running && _health > 0)
            {
                _moveSpot.Reset();
                _vanishTimer.Start();
                AudioManager.Instance.PlaySound("PeopleSounds", "boss_laugh_small", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                AudioManager.Instance.PlaySound("PeopleSounds", "lightning_strike", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _vanishAnim.CurrentFrame = 0;
                // A lightning bolt is spawned 10 units in front of the boss as it disappears.
                if (!_flipSprite)
                {
                    _projectileManager.AddLightning(new Vector2(Position.X + 10, Position.Y), _flipSprite, new Vector2(0,0));
                }
                else
                {
                    _projectileManager.AddLightning(new Vector2(Position.X - 10, Position.Y), _flipSprite, new Vector2(0,0));
                }
            }
            //if the boss is able to change spot
            if(_vanishTimer.Expired)
            {
                // Advances to the next location in array order; Reset sets it back to -1 for a new
                // fight.
                _nextLocation++;
                _vanishTimer.Reset();
                // Position is set directly, so the boss appears at the new spot without travelling
                // there.
                Position = _locations[_nextLocation];
            }
        }
        
        //melee attack
        protected override void _melee()
        {
            base._melee(); //start the melee attack
            _swordSlashAnim2.CurrentFrame = 0; //play animation when attacking
            // Blocks all attacks for one second after a slash, on top of the slash's own duration.
            _attackCooler.Start(); //attack cool down
        }
        
        //ball attack
        private void _ballAttack(ProjectilesManager _projectileManager)
        {
            AudioManager.Instance.PlaySound("PeopleSounds", "lightning_ball", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _ballAttackTimer.Start(); //start the timer on the attack
            _ballAttackAnim.CurrentFrame = 0; //play the animation

            //add the ball
            if (!_flipSprite)
            {
                // The ball moves horizontally only, at 6000 in the facing direction.
                _projectileManager.AddLightningBall(Position, _flipSprite, new Vector2(6000, 0));
            }
            else
            {
                _projectileManager.AddLightningBall(Position, _flipSprite, new Vector2(-6000, 0));
            }
        }

        //lightning attack
        private void _lightningAttack(ProjectilesManager _projectileManager)
        {
            // Clears any blocked state left from an earlier melee before the strike.
            _meleeBlocked = false;
            AudioManager.Instance.PlaySound("PeopleSounds", "lightning_strike", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _lightningAttackAnim.CurrentFrame = 0;  //play animation
            _lightningAttackTimer.Start(); //start the timer on the attack
            //glass the player
            if(!_flipSprite)
            {
                // The strike lands at the player's X but at the boss's height, so a player
                // standing on different ground can be missed. Both branches use the same position;
                // only the facing flag differs.
                _projectileManager.AddLightning(new Vector2(PlayerPosition.X, Position.Y), _flipSprite, new Vector2(0,0)); 
            }
            else
            {
                _projectileManager.AddLightning(new Vector2(PlayerPosition.X, Position.Y), _flipSprite, new Vector2(0,0));
            }
        }

        //move the boss
        private bool _canMove()
        {
            // Any attack, stun or vanish timer running keeps the boss in place.
            return (!_meleeTimer.Running && !_lightningAttackTimer.Running &&
                    !_ballAttackTimer.Running && !_stunTimer.Running &&
                    !_vanishTimer.Running);
        }

        //draw the boss
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            base.Draw(spriteBatch, drawPosition);
        }

        //finish the level and reset the boss
        public override void Reset()
        {
            base.Reset();
            //back to full health
            _health = 10; 
            // Returns to the starting movement limits, and the next vanish goes to the first
            // location again.
            _nextLocation = -1;
            DropShadow.Tint = Color.Black; //set drop shadow to black
            _stunCount = 0; //nmumber of times hit
            _vanishTimer.Reset(); //reset vanish timer
            _moveSpot.Reset(); //reset move spot timer
        }
    }
}
