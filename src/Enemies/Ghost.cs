/*
 * Defines a flying enemy that starts dormant with zero health and a disabled body, chases the
 * player once Setup revives it, and lunges in a timed charge when close. Each frame, Update runs
 * the base update and starts a charge when the player is inside a box around the ghost. It also
 * turns an expired charge into a cooldown and kills the ghost when it strays too far from
 * StartPos. The _move override steers by applying forces toward the player, pushes during a charge
 * and backs off during the cooldown, while _setAnimation picks the sprite from the same timers and
 * health.
 */
using Kapow.Kapow2D;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

namespace Soldier.Enemies
{
    class Ghost : Enemy
    {
        /// <summary>
        /// _chargeTimer (500 ms) bounds a lunge and _chargeCooldown (1000 ms) bounds the retreat
        /// after it; both come from the inherited timer manager, and the chase, charge and
        /// animation choices below all read their Running state.
        /// </summary>
        Timer _chargeTimer, _chargeCooldown;
        /// <summary>
        /// Direction of the current charge, copied from the facing when the charge starts; the
        /// cooldown steers the opposite way.
        /// </summary>
        bool _chargeLeft = true;
        /// <summary>
        /// Anchor for the leash in Update: the ghost dies once it is more than 600 px above or
        /// below this point, or more than 1200 px to either side while DrawShadow is false.
        /// </summary>
        public Vector2 StartPos;

        public Ghost(Vector2 position, string name, PhysicsManager _phys)
            : base(position, name, _phys)
        {
            // The body floats, and with no collision categories on it or its hit circle it
            // collides with nothing.
            _personBody.IgnoreGravity = true;
            _personGeom.CollisionCategories = CollisionCategory.None;
            _personGeom.CollidesWith = CollisionCategory.None;

            InitAnimations("");


            _chargeTimer = _timerManager.AddTimer("Charge Timer", 500, false);
            _chargeCooldown = _timerManager.AddTimer("Charge Cool Timer", 1000, false);

            // Setup the Enemy Collision Circle
            _personHitGeom.CollisionCategories = CollisionCategory.None;
            _personHitGeom.CollidesWith = CollisionCategory.None;
            // Setup the melee geometry here
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 5, 5, 0.1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 5, 5);
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += new CollisionEventHandler(MeleeCollision);
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            // Zero health and a disabled body leave a new ghost dormant until Setup revives it.
            _health = 0;
            DrawShadow = false;
            _personBody.Enabled = false;
        }

        #region Getters/Setters
        /// <summary>
        /// Toggles the main body and the hit body together; the getter reports only the main body.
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
        #endregion

        /// <summary>
        /// All four animations cut 150×125 frames from the one ghost sheet: row 0 for running and
        /// idle, row 125 for the slash and row 250 for death.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {

            // Load the animations
            AssetManager.Instance.AddTexture("Content/Art/People/ghost_sheet", "ghost");

            // Running animation
            _runAnim = new Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture("ghost");
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.Center();


            // Idle Animation
            _idleAnim = new Animation();
            _idleAnim.Speed = 1500;
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture("ghost");
            _idleAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _idleAnim.Center();

            // death 1
            _deathAnim = new Animation();
            // Death and slash play once; Update also reads the death frame to decide when to
            // deactivate the ghost.
            _deathAnim.Loop = false;
            _deathAnim.Speed = 600;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture("ghost");
            _deathAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _deathAnim.Center();

            _swordSlashAnim = new Animation();
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Speed = 500;
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture("ghost");
            _swordSlashAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1200, 125, 150, 125));
            _swordSlashAnim.Center();


            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Priority is charge, then movement, then idle, with death overriding all: a live ghost
        /// moving at X speed 20 outside a charge gets the run animation, and at 10 it idles.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if (_chargeTimer.Running)
            {
                _currentAnimation = _swordSlashAnim;
            }
            else if (_personBody.LinearVelocity.X > 15 || _personBody.LinearVelocity.X < -15)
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


            // Facing comes from the last _moveLeft or _moveRight call.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        /// <summary>
        /// Steering runs only while the player lives, the ghost is active and alive, and neither
        /// timer runs; inside 100 px horizontally or 5 px vertically of the player it stops on that
        /// axis instead of steering.
        /// </summary>
        protected override void _move(float gameTime)
        {
            if (!PlayerDead && Active && !_chargeTimer.Running && !_chargeCooldown.Running && _health > 0)
            {
                if (PlayerPosition.X < Position.X - 100)
                {
                    _moveLeft(gameTime);

                }
                else if (PlayerPosition.X > Position.X + 100)
                {
                    _moveRight(gameTime);

                }
                else
                {
                    _moveStop(gameTime);

                }


                if (PlayerPosition.Y < Position.Y - 5)
                {
                    _moveUp(gameTime);

                }
                else if (PlayerPosition.Y > Position.Y + 5)
                {
                    _moveDown(gameTime);

                }
                else
                {
                    _vertMoveStop(gameTime);

                }
            }
            // The cooldown is started only when a charge expires and a charge only while the
            // cooldown is idle, so normally just one of these blocks acts per frame.
            if (_chargeTimer.Running)
            {
                _doCharge(gameTime);
            }
            if (_chargeCooldown.Running)
            {
                // Backing off steers opposite the charge; because _moveLeft and _moveRight set
                // _flipSprite, the ghost also turns to face away during the cooldown.
                if (_chargeLeft)
                {
                    _moveRight(gameTime);
                }
                else
                {
                    _moveLeft(gameTime);
                }
            }
            base._move(gameTime);
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            // A living ghost charges when the player is within ±150 px horizontally and ±50 px
            // vertically. The !Expired check keeps it from restarting before the expiry handling
            // below runs.
            if (Active && _health > 0 && !_chargeTimer.Running && !_chargeTimer.Expired && !_chargeCooldown.Running 
                && Position.Y > PlayerPosition.Y - 50 && Position.Y < PlayerPosition.Y + 50 
                && Position.X > PlayerPosition.X - 150 && Position.X < PlayerPosition.X + 150)
            {
                _chargeAttack();
            }
            // An expired charge turns the melee sensor off, starts the 1000 ms cooldown, and
            // resets the charge timer so a new charge can begin once the cooldown ends.
            if (_chargeTimer.Expired)
            {
                _meleeBody.Enabled = false;
                _chargeCooldown.Start();
                _chargeTimer.Reset();
            }

            // Because && binds tighter than ||, DrawShadow guards only the horizontal bounds:
            // straying more than 600 px vertically from StartPos always kills the ghost, while the
            // 1200 px horizontal limit applies only while DrawShadow is false, which Setup
            // switches off by setting it true.
            if (Position.Y < StartPos.Y - 600 || Position.Y > StartPos.Y + 600 ||
                (Position.X < StartPos.X - 1200 || Position.X > StartPos.X + 1200) && !DrawShadow)
            {
                DrawShadow = false;
                _health = 0;
                _personBody.IgnoreGravity = true;
            }
            // A dead ghost stays active and drawn while its death animation plays; it is switched
            // off once CurrentFrame exceeds 4.
            if (_health <= 0 && _deathAnim.CurrentFrame > 4)
            {
                Active = false;
            }
        }

        /// <summary>
        /// Within 600 px of the player on X, the ghost brakes with -500 × gameTime while still
        /// moving right, otherwise accelerates with -1000 × gameTime until its X speed reaches
        /// -_maxMoveSpeed; farther away both forces are halved. With gameTime 16 near the player,
        /// acceleration is -16000.
        /// </summary>
        protected override void _moveLeft(float gameTime)
        {

            if (Position.X > PlayerPosition.X - 600 && Position.X < PlayerPosition.X + 600)
            {
                if (_personBody.LinearVelocity.X > 0f)
                {
                    _personBody.ApplyForce(new Vector2(-500f * gameTime, 0.0f));
                }
                else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                {
                    _personBody.ApplyForce(new Vector2(-1000f * gameTime, 0.0f));
                }
            }
            else
            {
                if (_personBody.LinearVelocity.X > 0f)
                {
                    _personBody.ApplyForce(new Vector2(-250f * gameTime, 0.0f));
                }
                else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                {
                    _personBody.ApplyForce(new Vector2(-500f * gameTime, 0.0f));
                }
            }
            // Facing left is recorded as a flipped sprite; _chargeAttack copies this into
            // _chargeLeft.
            _flipSprite = true;
        }

        /// <summary>
        /// Mirror of _moveLeft with positive forces, clearing _flipSprite.
        /// </summary>
        protected override void _moveRight(float gameTime)
        {

            if (Position.X > PlayerPosition.X - 600 && Position.X < PlayerPosition.X + 600)
            {
                if (_personBody.LinearVelocity.X < 0f)
                {
                    _personBody.ApplyForce(new Vector2(500f * gameTime, 0.0f));
                }
                else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                {
                    _personBody.ApplyForce(new Vector2(1000f * gameTime, 0.0f));
                }
            }
            else
            {
                if (_personBody.LinearVelocity.X < 0f)
                {
                    _personBody.ApplyForce(new Vector2(250f * gameTime, 0.0f));
                }
                else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                {
                    _personBody.ApplyForce(new Vector2(500f * gameTime, 0.0f));
                }
            }
            _flipSprite = false;
        }

        /// <summary>
        /// Vertical steering uses three distance bands: within 300 px it brakes with 400 and
        /// accelerates with 800, while the band up to 600 px and the band beyond both use 500 and
        /// 1000; speed is capped at _maxMoveSpeed as on X.
        /// </summary>
        private void _moveUp(float gameTime)
        {

            if (Position.Y > PlayerPosition.Y - 300 && Position.Y < PlayerPosition.Y + 300)
            {
                if (_personBody.LinearVelocity.Y > 0f)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, -400f * gameTime));
                }
                else if (_personBody.LinearVelocity.Y > _maxMoveSpeed * -1)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, -800.0f * gameTime));

                }
            }
            else if (Position.Y > PlayerPosition.Y - 600 && Position.Y < PlayerPosition.Y + 600)
            {


                if (_personBody.LinearVelocity.Y > 0f)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, -500f * gameTime));
                }
                else if (_personBody.LinearVelocity.Y > _maxMoveSpeed * -1)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, -1000f * gameTime));

                }
            }
            else
            {
                if (_personBody.LinearVelocity.Y > 0f)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, -500f * gameTime));
                }
                else if (_personBody.LinearVelocity.Y > _maxMoveSpeed * -1)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, -1000f * gameTime));

                }
            }


        }

        /// <summary>
        /// Mirror of _moveUp with positive forces and the same bands.
        /// </summary>
        private void _moveDown(float gameTime)
        {

            if (Position.Y > PlayerPosition.Y - 300 && Position.Y < PlayerPosition.Y + 300)
            {
                if (_personBody.LinearVelocity.Y < 0f)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, 400f * gameTime));
                }
                else if (_personBody.LinearVelocity.Y < _maxMoveSpeed)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, 800.0f * gameTime));
                }

            }
            else if (Position.Y > PlayerPosition.Y - 600 && Position.Y < PlayerPosition.Y + 600)
            {

                if (_personBody.LinearVelocity.Y < 0f)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, 500f * gameTime));
                }
                else if (_personBody.LinearVelocity.Y < _maxMoveSpeed)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, 1000f * gameTime));
                }
            }
            else
            {
                if (_personBody.LinearVelocity.Y < 0f)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, 500f * gameTime));
                }
                else if (_personBody.LinearVelocity.Y < _maxMoveSpeed)
                {
                    _personBody.ApplyForce(new Vector2(0.0f, 1000f * gameTime));
                }
            }
        }

        /// <summary>
        /// Zeroes vertical speed only while its magnitude is below 1000; faster vertical motion is
        /// left unchanged.
        /// </summary>
        private void _vertMoveStop(float gameTime)
        {
            if (_personBody.LinearVelocity.Y < 1000 && _personBody.LinearVelocity.Y > -1000)
            {
                _personBody.LinearVelocity = new Vector2(_personBody.LinearVelocity.X, 0);
            }
        }

        /// <summary>
        /// Skips drawing once Active is false, which Update sets after the death animation.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (Active)
            {
                _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X, drawPosition.Y));
            }
        }

        /// <summary>
        /// Begins a 500 ms lunge in the facing direction, restarts the slash animation from its
        /// first frame so each charge shows it in full, and plays the release sound at the ghost's
        /// position.
        /// </summary>
        private void _chargeAttack()
        {

            _chargeTimer.Start();
            // _flipSprite is true when the ghost faces left, so when _chargeLeft is true the
            // charge force pushes toward -X.
            _chargeLeft = _flipSprite;
            _swordSlashAnim.CurrentFrame = 0;
            AudioManager.Instance.PlaySound("PeopleSounds", "ghost_release", new Vector3(Position.X, Position.Y, 0.0f));
        }

        /// <summary>
        /// Called every frame of the charge: enables the melee sensor and pushes with 2000 ×
        /// gameTime, twice the chase acceleration, with no speed cap.
        /// </summary>
        private void _doCharge(float gameTime)
        {
            _meleeBody.Enabled = true;
            if (_chargeLeft)
            {
                _personBody.ApplyForce(new Vector2(-2000.0f * gameTime, 0.0f));
            }
            else
            {
                _personBody.ApplyForce(new Vector2(2000.0f * gameTime, 0.0f));
            }
        }

        /// <summary>
        /// Revives a dormant ghost with 1 health, rewinds the death animation for its next death,
        /// counts it in Game.ghostCount and plays the release sound; setting DrawShadow also
        /// disables the horizontal leash in Update.
        /// </summary>
        public void Setup()
        {
            _deathAnim.CurrentFrame = 0;
            _health = 1;
            // Dead, the ghost fell under gravity; alive, it flies again.
            _personBody.IgnoreGravity = true;
            DrawShadow = true;
            Game.ghostCount++;
            AudioManager.Instance.PlaySound("PeopleSounds", "ghost_release", new Vector3(Position.X, Position.Y, 0.0f));
        }

        /// <summary>
        /// Returns the ghost to its dormant state: zero health, with DrawShadow cleared so the
        /// horizontal leash applies again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _deathAnim.CurrentFrame = 0;
            _health = 0;
            DrawShadow = false;
        }
    }

}
