/*
 * Drives a ghost that drifts in one fixed horizontal direction, unaffected by gravity, and hurts
 * only through a separate melee box that follows it. Its own body and hit geometry have no
 * collision categories, so contact goes solely through the melee geometry, which is handled by
 * MeleeCollision. Each _move call pushes the body by a force scaled by gameTime and moves the
 * melee body to its position. The ghost is drawn only while Active, which Update sets once it is
 * moving and Setup sets when resetting it to StartPos.
 */
using Microsoft.Xna.Framework;
using Kapow.Kapow2D;
using Kapow;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;


namespace Soldier.Enemies
{
    /// <summary>
    /// Moves in a pre-determined direction
    /// </summary>
    class ShadowGhost : Enemy
    {
        /// <summary>
        /// Where Setup puts the ghost back.
        /// </summary>
        public Vector2 StartPos;

        private bool _chargeRight = true;

        public ShadowGhost(Vector2 position, string name, bool _right, PhysicsManager _phys) :
            base(position, name, _phys)
        {
            // Floats and collides with nothing, so it passes through level geometry.
            _personBody.IgnoreGravity = true;
            _personGeom.CollisionCategories = CollisionCategory.None;
            _personGeom.CollidesWith = CollisionCategory.None;

            InitAnimations("");

            _personHitGeom.CollisionCategories = CollisionCategory.None;
            _personHitGeom.CollidesWith = CollisionCategory.None;

            // A 50x60 sensor box: with collision response off it reports contacts without pushing.
            // It is category 19 and only reacts to category 3.
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 50, 60, 0.1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 50, 60);
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = true;
            _meleeGeom.OnCollision += new CollisionEventHandler(this.MeleeCollision);
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            _health = 1;
            Active = false;
            DrawShadow = false;

            StartPos = position;

            _chargeRight = _right;
        }

        /// <summary>
        /// Switches the main body and the hit body together. The melee body is left alone, and
        /// Update re-enables it every frame anyway.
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

        /// <summary>
        /// Ignores the filename and always loads the spectre sheet. The run frames go 0, 250, 500,
        /// 750 and back through 500 and 250, so the loop plays forward and then in reverse.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            AssetManager.Instance.AddTexture( "Content/Art/Bosses/spectre_boss", "spectre_sheet" );

            _runAnim = new Kapow.Kapow2D.Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture("spectre_sheet");

            _runAnim.addFrame( new Rectangle( 0, 1750, 250, 250 ) );
            _runAnim.addFrame( new Rectangle( 250, 1750, 250, 250 ) );
            _runAnim.addFrame( new Rectangle( 500, 1750, 250, 250 ) );

            _runAnim.addFrame( new Rectangle( 750, 1750, 250, 250 ) );

            _runAnim.addFrame( new Rectangle( 500, 1750, 250, 250 ) );
            _runAnim.addFrame( new Rectangle( 250, 1750, 250, 250 ) );

            _runAnim.Loop = true;
            _runAnim.Center();

            _deathAnim = new Kapow.Kapow2D.Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 600;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture("spectre_sheet");
            
            _deathAnim.addFrame( new Rectangle( 1000, 1750, 250, 250 ) );
            _deathAnim.addFrame( new Rectangle( 1250, 1750, 250, 250 ) );
            _deathAnim.addFrame( new Rectangle( 1500, 1750, 250, 250 ) );
            _deathAnim.addFrame( new Rectangle( 1750, 1750, 250, 250 ) );

            _deathAnim.Loop = false;
            _deathAnim.Center();

            _currentAnimation = _runAnim;
        }

        protected override void _setAnimation(float gameTime)
        {
            // Always the run animation, whatever the state.
            _currentAnimation = _runAnim;
            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        protected override void _move(float gameTime)
        {
            if ( _chargeRight )
            {
                _moveRight( gameTime );
            }
            else
            {
                _moveLeft( gameTime );
            }

            // Keeps the damage box on top of the ghost each frame.
            _meleeBody.Position = Position;

            base._move( gameTime );
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            _meleeBody.Enabled = true;

            // Becomes active, and so visible, once horizontal speed passes 5 in either direction.
            if ( _personBody.LinearVelocity.X > 5 || _personBody.LinearVelocity.X < -5 )
            {
                Active = true;
            }
        }

        protected override void _moveLeft(float gameTime)
        {
            // The force is proportional to gameTime, so the push per second stays about the same
            // at any frame rate.
            _personBody.ApplyForce( new Vector2( -1500f * gameTime, 0f ) );
            _flipSprite = true;
        }

        protected override void _moveRight(float gameTime)
        {
            _personBody.ApplyForce( new Vector2( 1500f * gameTime, 0f ) );
            _flipSprite = false;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition )
        {
            if ( Active )
            {
                _currentAnimation.Draw( spriteBatch, new Vector2( drawPosition.X, drawPosition.Y ) );
            }
        }

        public void Setup()
        {
            _deathAnim.CurrentFrame = 0;
            _health = 1;
            Active = true;
            _personBody.Position = StartPos;
        }
    }
}
