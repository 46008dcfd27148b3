/*
 * Flying, burning skull enemy that floats between two points above a patrol rectangle with gravity
 * off until a hit knocks it down. A timer named "dead" drives its state. While the timer is not
 * running, _move patrols and climbs to the patrol height, _setAnimation shows the run frames and
 * Update keeps the melee body enabled. DamageCollision starts the timer, puts out the fire, turns
 * gravity on and throws the body. When the timer expires, Update puts back the floating, hittable
 * state and relights the fire. Update also moves the fire particle emitter to follow the body.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;


using Kapow;
using Kapow.Kapow2D;
using Kapow.Editor;


namespace Soldier.Enemies
{
    class Skull : Enemy
    {
        /// <summary>
        /// Which end of the patrol the skull is heading for; the default false means it first heads
        /// for _pointB.
        /// </summary>
        private bool _gotoA;
        /// <summary>
        /// Patrol ends taken from the left and right edges of the patrol rectangle, lifted 30 units
        /// above its top. Only their X steers the horizontal patrol, while _pointA.Y is the hover
        /// height that _move climbs to.
        /// </summary>
        private Vector2 _pointA, _pointB;

        /// <summary>
        /// Started only by DamageCollision. Running selects the death animation and stops
        /// patrolling; Expired triggers the revival branch in Update.
        /// </summary>
        private Timer _deadTimer;
        /// <summary>
        /// Public so other code can reach the emitter; this class only builds, updates, moves and
        /// toggles it and does not draw it.
        /// </summary>
        public MultiEmitter FireEmitter;

        public Skull(Vector2 position, string name, Rectangle patrol, 
            PhysicsManager _phys)
            : base(position, name, _phys)
        {
            // Moves the body 5 units down from where the base constructor put it, and turns off
            // gravity so the skull floats.
            _personBody.Position = new Vector2(_personBody.Position.X, _personBody.Position.Y + 5);
            _personBody.IgnoreGravity = true;
            // The filename argument is not used by this override, which loads the skull sheet
            // itself.
            InitAnimations("");

            _deadTimer = _timerManager.AddTimer("dead", 5000f, false);

            
            _personHitGeom.CollisionCategories = CollisionCategory.Cat20; //Enemy body
            _personHitGeom.CollidesWith = CollisionCategory.None; //NOTHING

            // A separate 5x5 body with a geometry that has no collision response acts as the
            // skull's attack area; MeleeCollision is called when it touches the player category
            // set below.
            _meleeBody = BodyFactory.Instance.CreateRectangleBody
                (_phys.PhysicsSimulator, 5f, 5f, 0.1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom
                (_phys.PhysicsSimulator, _meleeBody, 5, 5);
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = true;
            _meleeGeom.OnCollision += MeleeCollision;

            _meleeGeom.CollisionCategories = CollisionCategory.Cat19; //Enemy human melee
            _meleeGeom.CollidesWith = CollisionCategory.Cat3; //Player

            _personHitGeom.CollisionCategories = CollisionCategory.Cat12; //Enemy human
            _personHitGeom.CollidesWith = CollisionCategory.Cat4 | //Player Melee
                                          CollisionCategory.Cat15; //Magic

            // Both points share the same height, so a patrol rectangle whose top is at Y 500 gives
            // a hover height of Y 470.
            _pointA = new Vector2(patrol.Left, patrol.Top - 30);
            _pointB = new Vector2(patrol.Right, patrol.Top - 30);

            // Orange shadow while burning; _knockAway turns it black and the revival branch of
            // Update makes it orange again.
            DropShadow.Tint = new Color(255, 102, 0, 255);

            AssetManager.Instance.AddTexture
                ("Content/Art/Particle Effects/fire", "fire_particles");
            // The start position only matters until the first Update, which moves the emitter to
            // the body each frame.
            FireEmitter = new MultiEmitter(30, "", new Rectangle(0, 0, 10, 40), 
                new Vector2(Position.X + 25, Position.Y - 80), 500, 
                new Sprite("fire_particles", new Rectangle(0, 0, 20, 20)),
                new RangedFloat(800, 900), new RangedVector2(new Vector2(0, -50), 
                    new Vector2(0, -90)),
                new RangedVector2(), new RangedInt(255, 255), 
                new RangedInt(0, 0), new RangedFloat(.7f, 1.3f),
                new RangedFloat(.7f, 1.3f), new RangedFloat(-70f, 70f), -35f);

            // Three more regions of the fire sheet are added alongside the one given to the
            // constructor.
            FireEmitter.AddSprite(new Sprite("fire_particles", 
                new Rectangle(24, 5, 12, 14)));
            FireEmitter.AddSprite(new Sprite("fire_particles", 
                new Rectangle(0, 88, 10, 13)));
            FireEmitter.AddSprite(new Sprite("fire_particles", 
                new Rectangle(0, 25, 10, 16)));
            FireEmitter.Enabled = true;

        }

        /// <summary>
        /// Steers toward the current target point at up to 250 and switches target once within 50
        /// units of it. Example: with _pointA.X = 400, a skull at X 360 is inside the open window
        /// 350 to 450, so _gotoA becomes false and the next call heads for _pointB. Without the
        /// window it would have to land on the exact X to turn.
        /// </summary>
        protected override void _patrol(float gameTime)
        {
            // Set on every call, and _move calls this before _moveUp, so the value also caps the
            // climb speed.
            _maxMoveSpeed = 250f;

            if (_gotoA)
            {
                if (_pointA.X < Position.X)
                    _moveLeft(gameTime);
                else if (_pointA.X > Position.X)
                    _moveRight(gameTime);
                else
                    _moveStop(gameTime);

                if (Position.X > _pointA.X - 50f && Position.X < _pointA.X + 50f)
                {
                    _gotoA = false;
                }
            }
            else if (!_gotoA)
            {
                if (_pointB.X < Position.X)
                    _moveLeft(gameTime);
                else if (_pointB.X > Position.X)
                    _moveRight(gameTime);
                else
                    _moveStop(gameTime);

                if (Position.X > _pointB.X - 50f && Position.X < _pointB.X + 50f)
                {
                    _gotoA = true;
                }
            }
        }

        /// <summary>
        /// Loads the skull sheet and builds a four-frame looping run animation and a two-frame
        /// non-looping death animation, all from 100x100 cells in the top row.
        /// </summary>
        protected override void InitAnimations(String _filename)
        {
            AssetManager.Instance.AddTexture
                ("Content/Art/People/skull_sheet", "skull");
            _runAnim = new Animation();
            _runAnim.Speed = 10f;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture("skull");
            _runAnim.addFrame(new Rectangle(0, 0, 100, 100));
            _runAnim.addFrame(new Rectangle(100, 0, 100, 100));
            _runAnim.addFrame(new Rectangle(200, 0, 100, 100));
            _runAnim.addFrame(new Rectangle(300, 0, 100, 100));
            _runAnim.Center();

            _deathAnim = new Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 500;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture("skull");
            _deathAnim.addFrame(new Rectangle(400, 0, 100, 100));
            _deathAnim.addFrame(new Rectangle(500, 0, 100, 100));
            // The death frames get a fixed origin instead of Center(), so they pivot at a
            // different point from the run frames.
            _deathAnim.Origin = new Vector2(75, 45);

            _currentAnimation = _runAnim;
        }

        protected override void _setAnimation(float gameTime)
        {
            // Replaces the speed of 10 set in InitAnimations each time this runs.
            _runAnim.Speed = 400f;
            if (!_deadTimer.Running)
            {
                _currentAnimation = _runAnim;
            }
            else
            {
                _currentAnimation = _deathAnim;
            }
            // Both animations take the facing left by the last call to _moveLeft, _moveRight or
            // _knockAway.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        /// <summary>
        /// While the dead timer is not running, the skull patrols and climbs until its Y is at or
        /// above _pointA.Y (smaller Y is higher), then its vertical velocity is zeroed so it
        /// hovers. Example: with a target Y of 470, a body at 480 is pushed up, and one at 468 has
        /// its Y velocity set to 0. During the knockdown nothing steers it and gravity acts.
        /// base._move runs in both cases.
        /// </summary>
        protected override void _move(float gameTime)
        {
            if (!_deadTimer.Running)
            {
                _patrol(gameTime);
                if (_personBody.Position.Y > _pointA.Y)
                {
                    _moveUp(gameTime);
                }
                else
                {
                    _personBody.LinearVelocity =
                        new Vector2(_personBody.LinearVelocity.X, 0);
                }
            }
            base._move(gameTime);
        }

        /// <summary>
        /// base.Update runs first, then the melee body and the revival check are handled, and the
        /// emitter is stepped last.
        /// </summary>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            if (!_deadTimer.Running)
            {
                _meleeBody.Enabled = true;
                
            }

            // When the knockdown time is up, the skull plays the break sound again and returns to
            // its floating state. The timer is reset, gravity is turned off, the body geometry is
            // turned off, the spin from the knock torque is cleared, and the hit geometry is
            // turned back on so it can be struck again.
            if (_deadTimer.Expired)
            {
                AudioManager.Instance.PlaySound("WeaponSounds",
                    "skeleton_break", new Vector3(_personBody.Position.X,
                        _personBody.Position.Y, 0));

                _deadTimer.Reset();
                _personBody.IgnoreGravity = true;
                _personGeom.CollisionEnabled = false;
                _personBody.Rotation = 0;
                _personBody.AngularVelocity = 0;
                _personGeom.CollisionResponseEnabled = true;
                _personHitGeom.CollisionEnabled = true;

                DropShadow.Tint = new Color(255, 102, 0, 255);
                FireEmitter.Enabled = true;

            }
            
            // The emitter is stepped in seconds, while the rest of this class passes gameTime on
            // unconverted. Its position is set after the update, at the body X plus 10 and the
            // body Y.
            FireEmitter.Update(gameTime / 1000.0f);
            FireEmitter.Position = new Vector2(Position.X + 10, Position.Y);
        }

        /// <summary>
        /// Pushes left with a force scaled by gameTime. The push is twice as strong when the skull
        /// is within 600 units of the player horizontally. Turning from rightward motion uses half
        /// the force used to speed up leftward, and no force is added once the X velocity reaches
        /// -_maxMoveSpeed. Example: 700 units from the player, moving left at -100 with a cap of
        /// 250, the force is -500 * gameTime.
        /// </summary>
        protected override void _moveLeft(float gameTime)
        {
            if (Position.X > PlayerPosition.X - 600 && Position.X < PlayerPosition.X + 600)
            {
                if (_personBody.LinearVelocity.X > 0)
                    _personBody.ApplyForce(new Vector2(-500.0f * gameTime, 0));
                else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                    _personBody.ApplyForce(new Vector2(-1000.0f * gameTime, 0));
            }
            else
            {
                if (_personBody.LinearVelocity.X > 0)
                    _personBody.ApplyForce(new Vector2(-250.0f * gameTime, 0));
                else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                    _personBody.ApplyForce(new Vector2(-500.0f * gameTime, 0));
            }

            // The facing is set even when no force was applied because the speed cap was already
            // reached.
            _flipSprite = true;
        }

        /// <summary>
        /// Mirror of _moveLeft. Example: within 600 units of the player and moving left at -30, the
        /// force is 500 * gameTime until the X velocity is no longer negative.
        /// </summary>
        protected override void _moveRight(float gameTime)
        {
            if (Position.X > PlayerPosition.X - 600 && Position.X < PlayerPosition.X + 600)
            {
                if (_personBody.LinearVelocity.X < 0)
                    _personBody.ApplyForce(new Vector2(500f * gameTime, 0));
                else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                    _personBody.ApplyForce(new Vector2(1000.0f * gameTime, 0));
            }
            else
            {
                if (_personBody.LinearVelocity.X < 0)
                    _personBody.ApplyForce(new Vector2(250f * gameTime, 0));
                else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                    _personBody.ApplyForce(new Vector2(500.0f * gameTime, 0));
            }
            _flipSprite = false;
        }

        /// <summary>
        /// Draws only the current animation at the given screen position, tilted by the body
        /// rotation converted from radians to degrees.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            _currentAnimation.Rotation = MathHelper.ToDegrees(_personBody.Rotation);

            _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X, 
                drawPosition.Y));
        }

        /// <summary>
        /// Any touching geometry except categories 3 (player) and 9 knocks the skull down, but only
        /// while the dead timer is not running, so contacts during a knockdown do nothing. Returns
        /// true in every case.
        /// </summary>
        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (!_deadTimer.Running && g2.CollisionCategories != CollisionCategory.Cat3 && 
                g2.CollisionCategories != CollisionCategory.Cat9)
            {
                FireEmitter.Enabled = false;
                // Restarts the two-frame death animation from its first frame.
                _deathAnim.CurrentFrame = 0;
                _personBody.IgnoreGravity = false;
                // Starting the timer switches _setAnimation to the death frames and stops
                // patrolling in _move until the timer expires.
                _deadTimer.Start();
                // _knockAway also turns off the hit geometry, so no further damage contacts come
                // through it until the revival.
                _knockAway();

                AudioManager.Instance.PlaySound("WeaponSounds",
                    "skeleton_break", new Vector3(_personBody.Position.X,
                        _personBody.Position.Y, 0));
                // Records on the static Game fields that a hit happened and where.
                Game.SHOWHIT = true;
                Game.SHOWHITLOC = Position;

                _personGeom.CollisionResponseEnabled = true;
            }
            return true;
        }

        /// <summary>
        /// Reads and writes the physics body position.
        /// </summary>
        public override Vector2 Position
        {
            get
            {
                if (_health <= 0)
                {
                    return new Vector2(_personBody.Position.X, _personBody.Position.Y);
                }
                else
                {
                    return new Vector2(_personBody.Position.X, _personBody.Position.Y);
                }
            }
            set
            {
                _personBody.Position = value;
            }
        }

        /// <summary>
        /// Throws the skull with a fixed impulse and spin: (-2500, -8000) when _flipKnock is false,
        /// (2500, -8000) when true, plus a torque of 50000. Velocity is zeroed first, so the throw
        /// does not depend on earlier motion. The thrown timer is reset before it is started, so
        /// each throw runs a full period.
        /// </summary>
        protected override void _knockAway()
        {
            _thrown = true;
            _thrownTimer.Reset();
            _thrownTimer.Start();
            _personBody.LinearVelocity = Vector2.Zero;
            _personBody.IgnoreGravity = false;
            _personGeom.CollisionEnabled = true;
            _personHitGeom.CollisionEnabled = false;

            DropShadow.Tint = new Color(0, 0, 0, 255);

            if (!_flipKnock)
                _personBody.ApplyImpulse(new Vector2(-2500, -8000));
            else
                _personBody.ApplyImpulse(new Vector2(2500, -8000));
            _personBody.ApplyTorque(50000);

            // Faces the direction given by _flipKnock.
            _flipSprite = _flipKnock;
        }

        /// <summary>
        /// Pushes up (negative Y) only while the upward speed is below _maxMoveSpeed. Example: at a
        /// Y velocity of -250 with a cap of 250, no more force is added.
        /// </summary>
        private void _moveUp(float gameTime)
        {
            if (_personBody.LinearVelocity.Y > _maxMoveSpeed * -1)
                _personBody.ApplyForce(new Vector2(0, -400 * gameTime));
        }

        /// <summary>
        /// After the base reset, puts the body at the left patrol point, 30 units above the patrol
        /// top, and turns gravity off again so it floats.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Position = _pointA;
            _personBody.IgnoreGravity = true;
        }

    }
}
