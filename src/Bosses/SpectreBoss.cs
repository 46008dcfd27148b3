/*
 * Runs a flying boss enemy that ignores gravity, follows a player position read from its public
 * fields, and chooses a charge, pound or punch from how far away the player is. Each action is a
 * timer. Starting one sets _doNothing, which halts movement and attack choice until _doSomething
 * finds every action timer stopped. _setAnimation shows the first running timer in its priority
 * chain. Hits arrive through the hit geometry's collision handler, which stuns the boss, lowers
 * health, and on every third counted hit starts a summon and raises the public Summon flag. Update
 * must run each frame to keep the hit and melee bodies placed beside the sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Bosses
{
    /// <summary>
    /// Builds on Person's bodies, timers and movement helpers, and adds its own hit body, melee
    /// sensor and action timers.
    /// </summary>
    class SpectreBoss:Person
    {
        /// <summary>
        /// Read by _move and _decideAttack for every distance test; nothing in this class assigns
        /// it.
        /// </summary>
        public Vector2 PlayerPosition;
        /// <summary>
        /// When true, _move holds the boss up to 70 units above the player instead of 5, and
        /// _decideAttack can choose a pound.
        /// </summary>
        public bool PlayerHanging;
        /// <summary>
        /// Set by Update during a short window of the pound; nothing in this class clears it.
        /// </summary>
        public bool Smashing;
        /// <summary>
        /// Raised with each summon start in DamageCollision and cleared only by Reset.
        /// </summary>
        public bool Summon;


        /// <summary>
        /// Each is filled from one row of the shared sprite sheet in InitAnimations.
        /// </summary>
        private Animation _chargeAnim, _breakAnim, _punchAnim, _poundAnim, _summonAnim, _tauntAnim, _hurtAnim;

        /// <summary>
        /// Squares that follow the hit body and melee body each Update; AttackBox is tinted to show
        /// whether the melee body is enabled.
        /// </summary>
        public DrawableSquare Hitbox, AttackBox;

        /// <summary>
        /// All are created stopped except _summonTime and _damHack; an action is in progress while
        /// its timer runs.
        /// </summary>
        private Timer _chargeTimer, _chargeWaitTimer, _punchTimer, _breakTimer, _poundTimer, _summonTimer, _stunTimer, _tauntTimer, _summonTime, _damHack;

        /// <summary>
        /// True while an action plays; it blocks _move and _decideAttack, and only _doSomething or
        /// Reset clears it.
        /// </summary>
        private bool _doNothing;

        /// <summary>
        /// Counts hits toward the next summon and wraps to 0 on the third.
        /// </summary>
        private int _stunCount;

        /// <summary>
        /// Order matters: the texture is registered before InitAnimations looks it up by the same
        /// key.
        /// </summary>
        public SpectreBoss(PhysicsManager _phys):base(_phys)
        {
            AssetManager.Instance.AddTexture("Content/Art/Bosses/spectre_boss", "spectre_sheet");
            InitAnimations("spectre_sheet");

            _health = 15;
            // Lowers the base class's speed cap, which _moveUp and _moveDown also use as their
            // vertical limit.
            _maxMoveSpeed -= 50;

            _personBody.Enabled = true;
            // Lets the boss hover; vertical motion comes only from the forces in _moveUp and
            // _moveDown.
            _personBody.IgnoreGravity = true;

            // A separate 80 by 120 body receives hits, since the main person geometry is set to
            // collide with nothing below.
            _personHitBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 80, 120, .1f);
            _personHitGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _personHitBody, 80, 120);
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            // This filter is replaced further down by one that also includes Cat16; the later
            // assignment is the one that holds.
            _personHitGeom.CollidesWith = CollisionCategory.Cat15 | CollisionCategory.Cat4;
            _personHitGeom.OnCollision += new CollisionEventHandler(DamageCollision);

            _canMoveLeft = true;
            _canMoveRight = true;

            // With no categories, the main body passes through everything, so damage can only
            // arrive through _personHitGeom.
            _personGeom.CollisionCategories = CollisionCategory.None;
            _personGeom.CollidesWith = CollisionCategory.None;

            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, .1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40, 40);
            // With collision response disabled, the melee box reports contacts to MeleeCollision
            // without pushing anything.
            _meleeGeom.CollisionResponseEnabled = false;

            // Kept off until Update enables it during a punch or charge.
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += new CollisionEventHandler(MeleeCollision);
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat4 | CollisionCategory.Cat15 | CollisionCategory.Cat16;

            _personHitGeom.Body.Position = Position;

            // Sized from the geometries' bounding boxes so the drawn squares match the physics
            // shapes.
            Hitbox = new DrawableSquare(_meleeBody.Position, new Vector2(_personHitGeom.AABB.Width, _personHitGeom.AABB.Height));
            Hitbox.Scale = Vector2.One;

            AttackBox = new DrawableSquare(_meleeBody.Position, new Vector2(_meleeGeom.AABB.Width, _meleeGeom.AABB.Height));
            AttackBox.Tint = new Color(255, 0, 0, 255);
            AttackBox.Scale = Vector2.One;

            _punchTimer = _timerManager.AddTimer("", 1000, false);
            _chargeTimer = _timerManager.AddTimer("", 800, false);
            _chargeWaitTimer = _timerManager.AddTimer("", 3500, false);
            _breakTimer = _timerManager.AddTimer("", 500, false);
            _poundTimer = _timerManager.AddTimer("", 800, false);
            _summonTimer = _timerManager.AddTimer("", 5000, false);
            _stunTimer = _timerManager.AddTimer("", 1000, false);
            _tauntTimer = _timerManager.AddTimer("", 1200, false);
            // The first summon delay is random, between 5000 and 14999 units, because the upper
            // bound of Next is exclusive.
            _summonTime = _timerManager.AddTimer("", _ranGen.Next(5000, 15000), false);
            // Runs for 1000 units after construction; DamageCollision ignores hits while it runs.
            _damHack = _timerManager.AddTimer("", 1000f, false);

            _damHack.Start();
            _summonTime.Start();

            // Used by _knockAway as the size of the sideways impulse.
            _knockAwayVeloc = 2000;
        }

        /// <summary>
        /// Every animation reads 250 by 250 frames from one sheet: each row starts at x 0 and moves
        /// right in steps of 250, and the rows sit 250 apart in y (idle 0, charge 250, break 500,
        /// punch 750, pound 1000, summon and stun 1250, taunt 1500).
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.Loop = true;
            _idleAnim.addFrame(new Rectangle(0, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(250, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(500, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(750, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1000, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1250, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1500, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1750, 0, 250, 250));
            _idleAnim.Speed = 2500;
            _idleAnim.Center();

            _chargeAnim = new Animation();
            _chargeAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _chargeAnim.Loop = false;
            _chargeAnim.addFrame(new Rectangle(0, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(250, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(500, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(750, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(1000, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(1250, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(1500, 250, 250, 250));
            _chargeAnim.addFrame(new Rectangle(1750, 250, 250, 250));
            _chargeAnim.Speed = 1500;
            _chargeAnim.Center();

            _breakAnim = new Animation();
            _breakAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _breakAnim.Loop = true;
            _breakAnim.addFrame(new Rectangle(0, 500, 250, 250));
            _breakAnim.addFrame(new Rectangle(250, 500, 250, 250));
            _breakAnim.addFrame(new Rectangle(500, 500, 250, 250));
            _breakAnim.addFrame(new Rectangle(750, 500, 250, 250));
            _breakAnim.addFrame(new Rectangle(1000, 500, 250, 250));
            _breakAnim.addFrame(new Rectangle(1250, 500, 250, 250));
            _breakAnim.addFrame(new Rectangle(1500, 500, 250, 250));
            // No Speed is set here, so this animation runs at the Animation class's default speed.
            _breakAnim.Center();

            _punchAnim = new Animation();
            _punchAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _punchAnim.Loop = false;
            _punchAnim.addFrame(new Rectangle(0, 750, 250, 250));
            _punchAnim.addFrame(new Rectangle(250, 750, 250, 250));
            _punchAnim.addFrame(new Rectangle(500, 750, 250, 250));
            _punchAnim.addFrame(new Rectangle(750, 750, 250, 250));
            _punchAnim.addFrame(new Rectangle(1000, 750, 250, 250));
            _punchAnim.addFrame(new Rectangle(1250, 750, 250, 250));
            _punchAnim.addFrame(new Rectangle(1500, 750, 250, 250));
            _punchAnim.Speed = 900;
            _punchAnim.Center();

            _poundAnim = new Animation();
            _poundAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _poundAnim.Loop = false;
            _poundAnim.addFrame(new Rectangle(0, 1000, 250, 250));
            _poundAnim.addFrame(new Rectangle(250, 1000, 250, 250));
            _poundAnim.addFrame(new Rectangle(500, 1000, 250, 250));
            _poundAnim.addFrame(new Rectangle(750, 1000, 250, 250));
            _poundAnim.addFrame(new Rectangle(1000, 1000, 250, 250));
            _poundAnim.addFrame(new Rectangle(1250, 1000, 250, 250));
            _poundAnim.Speed = 700;
            _poundAnim.Center();

            _summonAnim = new Animation();
            _summonAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _summonAnim.Loop = true;
            _summonAnim.addFrame(new Rectangle(0, 1250, 250, 250));
            _summonAnim.addFrame(new Rectangle(250, 1250, 250, 250));
            _summonAnim.addFrame(new Rectangle(500, 1250, 250, 250));
            _summonAnim.addFrame(new Rectangle(750, 1250, 250, 250));
            _summonAnim.Speed = 1000;
            _summonAnim.Center();

            // These are the last four cells of the summon row (x 1000 to 1750), and no Speed is
            // set.
            _stunAnim = new Animation();
            _stunAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _stunAnim.Loop = false;
            _stunAnim.addFrame(new Rectangle(1000, 1250, 250, 250));
            _stunAnim.addFrame(new Rectangle(1250, 1250, 250, 250));
            _stunAnim.addFrame(new Rectangle(1500, 1250, 250, 250));
            _stunAnim.addFrame(new Rectangle(1750, 1250, 250, 250));
            _stunAnim.Center();

            _tauntAnim = new Animation();
            _tauntAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _tauntAnim.Loop = false;
            _tauntAnim.addFrame(new Rectangle(0, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(250, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(500, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(750, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(1000, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(1250, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(1500, 1500, 250, 250));
            _tauntAnim.addFrame(new Rectangle(1750, 1500, 250, 250));
            _tauntAnim.Speed = 1700;
            _tauntAnim.Center();

            // Uses the same four cells as _stunAnim but with an explicit Speed of 1000.
            _hurtAnim = new Animation();
            _hurtAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _hurtAnim.Loop = false;
            _hurtAnim.addFrame(new Rectangle(1000, 1250, 250, 250));
            _hurtAnim.addFrame(new Rectangle(1250, 1250, 250, 250));
            _hurtAnim.addFrame(new Rectangle(1500, 1250, 250, 250));
            _hurtAnim.addFrame(new Rectangle(1750, 1250, 250, 250));
            _hurtAnim.Speed = 1000;
            _hurtAnim.Center();

            // A single frame, the last cell of that row, held while the boss is thrown.
            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(1750, 1250, 250, 250));
            _thrownAnim.Speed = 200;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            
            // Starts on idle so Update and Draw have an animation before _setAnimation first runs.
            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Overrides the base knock-away: it sets thrown state, cancels the summon timer, stops
        /// jumping and pushes the body sideways by _knockAwayVeloc.
        /// </summary>
        protected override void _knockAway()
        {
            _thrown = true;
            _thrownAnim.CurrentFrame = 0;  
            _thrownTimer.Reset();
            _thrownTimer.Start();

            _summonTimer.Reset();

            _jumpTimer.Stop();

            
            // When _flipKnock is true the push goes to negative X, and the sprite is turned to
            // match.
            if(_flipKnock)
                _personBody.ApplyImpulse(new Vector2(-_knockAwayVeloc, 0));
            else
                _personBody.ApplyImpulse(new Vector2(_knockAwayVeloc, 0));
            _flipSprite = _flipKnock;
        }

        /// <summary>
        /// The first running timer in this chain wins. For example, if a stun starts during a
        /// charge, the stun animation is shown because its check comes first.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if (_stunTimer.Running)
            {
                _currentAnimation = _stunAnim;
            }
            else if(_chargeTimer.Running)
            {
                _currentAnimation = _chargeAnim;
            }
            else if (_punchTimer.Running)
            {
                _currentAnimation = _punchAnim;
            }
            else if (_breakTimer.Running)
            {
                _currentAnimation = _breakAnim;
            }
            else if (_poundTimer.Running)
            {
                _currentAnimation = _poundAnim;
            }
            else if (_summonTimer.Running)
            {
                _currentAnimation = _summonAnim;
            }
            else if (_stunTimer.Running)
            {
                _currentAnimation = _hurtAnim;
            }
            else if (_tauntTimer.Running)
            {
                _currentAnimation = _tauntAnim;
            }
            else
                _currentAnimation = _idleAnim;

            // Facing is applied last, so every branch keeps the current direction.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        /// <summary>
        /// Hits from Cat3 geometry are ignored, as are all hits while a stun or summon runs or
        /// during the first _damHack period.
        /// </summary>
        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (g2.CollisionCategories != CollisionCategory.Cat3 && !_stunTimer.Running && !_summonTimer.Running && !_damHack.Running)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0));
                // Shares the hit position with Game through static fields.
                Game.SHOWHIT = true;
                Game.SHOWHITLOC = Position;
                _stunTimer.Start();
                AudioManager.Instance.PlaySound("PeopleSounds", "demon_hiss", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _stunAnim.CurrentFrame = 0;
                _health--;

                
                // Cancels any attack in progress so the stun interrupts it.
                _punchTimer.Stop();
                _poundTimer.Stop();
                _chargeTimer.Stop();

                _stunCount++;

                // Blocks new actions until the stun (and any summon) timers have stopped.
                _doNothing = true;
                // Example: with _stunCount at 2, the next counted hit makes it 3, so it resets to
                // 0, starts the summon timer and raises Summon. From full health this happens on
                // the 3rd, 6th, 9th, 12th and 15th hits.
                if (_stunCount >= 3)
                {
                    _stunCount = 0;
                    _summonTimer.Start();
                    AudioManager.Instance.PlaySound("PeopleSounds", "demon_appear", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));

                    Summon = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Only accepts the contact; this class does nothing else when the melee box touches
        /// something.
        /// </summary>
        protected override bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            return true;
        }

        /// <summary>
        /// Draws 40 units above the body and 15 units toward the side the sprite faces.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if(_flipSprite)
                _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X - 15, drawPosition.Y - 40));
            else
                _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X + 15, drawPosition.Y - 40));
        }

        /// <summary>
        /// Steers only while alive and idle, so each action freezes the steering that was applied
        /// when it began.
        /// </summary>
        protected override void _move(float gameTime)
        {
            if (_health > 0 && !_doNothing)
            {
                // A dead zone 140 units wide on each side: for example, with the boss at X 1000, a
                // player from X 860 to 1140 makes it stop horizontally.
                if (PlayerPosition.X < Position.X - 140)
                {
                    _moveLeft(gameTime);
                }
                else if (PlayerPosition.X > Position.X + 140)
                {
                    _moveRight(gameTime);
                }
                else 
                {
                    _moveStop(gameTime);
                }

                // Screen Y grows downward, so a smaller Y means the player is above.
                if (PlayerPosition.Y < Position.Y - 5)
                {
                    _moveUp(gameTime);
                }
                else if ((PlayerHanging && PlayerPosition.Y > Position.Y + 70) || (!PlayerHanging && PlayerPosition.Y > Position.Y + 5))
                {
                    // Example: boss at Y 300 and player at Y 360. A hanging player is not past
                    // 370, so the boss holds height; a standing player is past 305, so the boss
                    // descends.
                    _moveDown(gameTime);
                }
                else
                {
                    _vertMoveStop(gameTime);
                }
            }
        }

        /// <summary>
        /// The base update runs first, so Position is current before the attached bodies are placed
        /// from it.
        /// </summary>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            _currentAnimation.Update(gameTime);
            // When flipped, the melee box goes 80 units to the left, which is the side
            // _decideAttack checks for a punch; otherwise it goes 80 to the right.
            if (_flipSprite)
            {
                _personHitGeom.Body.Position = new Vector2(Position.X - 5, Position.Y - 40);
                _meleeBody.Position = new Vector2(Position.X - 80, Position.Y - 10);
            }
            else
            {
                _personHitGeom.Body.Position = new Vector2(Position.X + 25, Position.Y - 40);
                _meleeBody.Position = new Vector2(Position.X + 80, Position.Y - 10);
            }

            Hitbox.Position = _personHitGeom.Body.Position;
            AttackBox.Position = _meleeBody.Position;

            // The body is switched only when its state must change: on while a melee or charge
            // timer runs, and off once both have stopped.
            if ((_meleeTimer.Running || _chargeTimer.Running) && !_meleeBody.Enabled)
                _meleeBody.Enabled = true;
            else if (!_meleeTimer.Running && !_chargeTimer.Running && _meleeBody.Enabled)
                _meleeBody.Enabled = false;

            // An idle boss picks an attack; a busy one checks whether every action has finished.
            if (!_doNothing)
                _decideAttack();
            else
                _doSomething();

            // Pushes the boss toward the side it faces for every frame of the charge, scaled by
            // gameTime.
            if (_chargeTimer.Running)
            {
                if (_flipSprite)
                    _personBody.ApplyForce(new Vector2(-2500 *  gameTime, 0));
                else
                    _personBody.ApplyForce(new Vector2(2500 * gameTime, 0));
            }

            if (_meleeBody.Enabled)
                AttackBox.Tint = new Color(255, 0, 255, 255);
            else
                AttackBox.Tint = new Color(255, 0, 0, 255);

            // Smashing is raised only if an update falls while the pound's elapsed time is between
            // 300 and 350.
            if (_poundTimer.ElapsedTime > 300 && _poundTimer.ElapsedTime < 350)
                Smashing = true;
            
        }

        /// <summary>
        /// Acts only when the player is within 80 units vertically. The checks are else-if, so an
        /// earlier match blocks the later ones: a hanging player just below the boss rules out a
        /// punch even if no pound is possible.
        /// </summary>
        private void _decideAttack()
        {
            //Check if it will charge
            if (PlayerPosition.Y > Position.Y - 80 && PlayerPosition.Y < Position.Y + 80)
            {
                // Charges when the charge cooldown is not running and the player is 350 to 450
                // units away on either side. For example, with the boss at X 1000, a player at X
                // 600 starts a charge.
                if (!_chargeWaitTimer.Running && (((PlayerPosition.X < Position.X - 350) && (PlayerPosition.X > Position.X - 450)) || ((PlayerPosition.X > Position.X + 350) && (PlayerPosition.X < Position.X + 450))))
                {
                    _doCharge();
                }
                else if (PlayerHanging && PlayerPosition.Y > Position.Y && PlayerPosition.Y < Position.Y + 90)
                {
                    // The outer check already limits Y to less than 80 below, so a pound needs the
                    // player 0 to 80 units below and within 200 units horizontally.
                    if (PlayerPosition.X > Position.X - 200 && PlayerPosition.X < Position.X + 200)
                        _doPound();
                }
                else if (_flipSprite && PlayerPosition.X > Position.X - 140 && PlayerPosition.X < Position.X - 10)
                {
                    // A punch needs the player 10 to 140 units away on the side the boss faces,
                    // which is where Update places the melee box.
                    _doPunch();
                }
                else if (!_flipSprite && PlayerPosition.X < Position.X + 140 && PlayerPosition.X > Position.X + 10)
                {
                    _doPunch();
                }
            }
        }

        /// <summary>
        /// If the body is moving down it brakes with a smaller force; otherwise it accelerates
        /// upward until the upward speed reaches _maxMoveSpeed.
        /// </summary>
        private void _moveUp(float gameTime)
        {
            if (_personBody.LinearVelocity.Y > 0)
            {
                _personBody.ApplyForce(new Vector2(0, (-500 * gameTime)));
            }
            else if (_personBody.LinearVelocity.Y > _maxMoveSpeed * -1)
            {
                _personBody.ApplyForce(new Vector2(0, (-1000 * gameTime)));
            }
        }

        /// <summary>
        /// Mirrors _moveUp: it brakes any upward motion first, then speeds up downward until the
        /// cap.
        /// </summary>
        private void _moveDown(float gameTime)
        {
            if (_personBody.LinearVelocity.Y < 0)
            {
                _personBody.ApplyForce(new Vector2(0, (500 * gameTime)));
            }
            else if (_personBody.LinearVelocity.Y < _maxMoveSpeed)
            {
                _personBody.ApplyForce(new Vector2(0, (1000 * gameTime)));
            }
        }

        private void _vertMoveStop(float gameTime)
        {
            // Vertical speed is zeroed only when its size is under 1000; faster motion is left
            // unchanged.
            if (_personBody.LinearVelocity.Y < 1000 && _personBody.LinearVelocity.Y > -1000)
            {
                _personBody.LinearVelocity = new Vector2(_personBody.LinearVelocity.X, 0);
            }
        }

        private void _doSomething()
        {
            // _chargeWaitTimer and _meleeTimer are not in this list, so the charge cooldown does
            // not keep the boss idle.
            if (!_punchTimer.Running && !_chargeTimer.Running && !_breakTimer.Running && !_poundTimer.Running && !_summonTimer.Running && !_tauntTimer.Running && !_stunTimer.Running)
                _doNothing = false;
        }

        /// <summary>
        /// The charge runs for 800 units, and the 3500 unit cooldown started below blocks another
        /// charge from _decideAttack until it ends.
        /// </summary>
        private void _doCharge()
        {
            _chargeTimer.Start();
            AudioManager.Instance.PlaySound("PeopleSounds", "demon_hiss_2", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));

            _chargeWaitTimer.Start();
            _doNothing = true;
            _chargeAnim.CurrentFrame = 0;
        }

        /// <summary>
        /// Also starts the base _meleeTimer, which keeps the melee body enabled in Update.
        /// </summary>
        private void _doPunch()
        {
            _punchTimer.Start();
            AudioManager.Instance.PlaySound("PeopleSounds", "demon_hiss_3", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _doNothing = true;
            _punchAnim.CurrentFrame = 0;
            _meleeTimer.Start();
        }

        /// <summary>
        /// Starts the break timer, which shows the looping break animation, and makes the boss
        /// idle.
        /// </summary>
        private void _doBreak()
        {
            _breakTimer.Start();
            _doNothing = true;
        }

        /// <summary>
        /// The pound timer's elapsed time controls when Update sets Smashing.
        /// </summary>
        private void _doPound()
        {
            _poundTimer.Start();
            AudioManager.Instance.PlaySound("PeopleSounds", "demon_hiss", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            _doNothing = true;
            _poundAnim.CurrentFrame = 0;
        }

        /// <summary>
        /// Starts the summon animation period and picks a new random delay for _summonTime.
        /// </summary>
        private void _doSummon()
        {
            _summonTimer.Start();
            _doNothing = true;
            // Picks a new delay from 5000 to 14999 before restarting, so each run waits a
            // different time.
            _summonTime.RunTime = _ranGen.Next(5000, 15000);
            _summonTime.Start();
        }

        /// <summary>
        /// Uses _stunTimer, so _setAnimation shows _stunAnim while it runs.
        /// </summary>
        private void _hurt()
        {
            _stunTimer.Start();
            _doNothing = true;
            _hurtAnim.CurrentFrame = 0;
        }

        /// <summary>
        /// Plays the taunt for 1200 units, the lowest-priority action in _setAnimation.
        /// </summary>
        private void _taunt()
        {
            _tauntTimer.Start();
            _doNothing = true;
            _tauntAnim.CurrentFrame = 0;
        }

        /// <summary>
        /// Restores the boss's start state after base.Reset. Gravity is turned off again and the
        /// summon cycle starts from zero hits.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            _health = 15;
            // Moves the body back to OrigPosition; Update then places the hit and melee bodies
            // from the new Position.
            _personBody.Position = OrigPosition;
            _personBody.IgnoreGravity = true;
            DropShadow.Tint = Color.Black;

            _stunCount = 0;

            // Smashing and the other action timers are left as they were; only the summon state
            // and the idle flag are cleared.
            _summonTimer.Reset();
            _doNothing = false;
            Summon = false;
        }
    }
}
