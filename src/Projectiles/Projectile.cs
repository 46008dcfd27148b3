/*
 * A pooled physics projectile: the constructor builds a 15×15 Farseer body and geometry and leaves
 * them parked, meaning inactive, static and with collisions off. ResetForUse launches it by
 * unparking, zeroing velocities and restarting the force timer, after which Update pushes _force,
 * set through setForce, each frame until the timer stops. OnCollision and Offscreen end a flight
 * by clearing Active, and Draw shows the sprite only while Active is set. Subclasses change
 * sprite, timer and collision rules by overriding the virtual members.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace Soldier.Projectiles
{
    public class Projectile: Drawable, IReusable
    {
        public bool Active;
        protected Body _body;
        protected Geom _geom;
        protected Sprite _sprite;
        /// <summary>
        /// Shuriken draws its random vertical force on deflection from this generator.
        /// </summary>
        protected System.Random _ranGen;

        /// <summary>
        /// Force applied each frame while _forceTimer runs; set by setForce, with its X sign
        /// reversed by FlipDirection.
        /// </summary>
        protected Vector2 _force;
        protected Timer _forceTimer;

        public int TimesUsed = 0;

        #region Constructor

        public Projectile(PhysicsManager _phys)
        {
            _sprite = new Sprite("projectile", new Rectangle(0,0,15,15));
            _sprite.Origin = new Vector2(7.5f,7.5f);
            _ranGen = new Random();
            _body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 15f, 15f, 0.1f);
            _body.LinearDragCoefficient = 1f;
            _geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 15f, 15f, 1f);
            // Collisions arrive through OnCollision, which subclasses may override.
            _geom.OnCollision += new CollisionEventHandler(OnCollision);

            // Starts parked so a pooled entry neither moves nor collides until ResetForUse.
            Active = false;
            _body.IsStatic = true;
            _geom.CollisionEnabled = false;
            _geom.CollisionResponseEnabled = false;
            _forceTimer = new Timer("");
        }

        /// <summary>
        /// Hitting category Cat15 plays the deflect sound before parking; hitting Cat17 leaves
        /// the projectile flying; anything else parks it silently.
        /// </summary>
        protected virtual bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (g2.CollisionCategories == CollisionCategory.Cat15)
            {
                Kapow.AudioManager.Instance.PlaySound("WeaponSounds", "deflect", new Vector3(Position.X, Position.Y, 0));
                Active = false;
                _body.IsStatic = true;
                _geom.CollisionEnabled = false;
            }
            else if (g2.CollisionCategories != CollisionCategory.Cat17)
            {
                Active = false;
                _body.IsStatic = true;
                _geom.CollisionEnabled = false;
            }
            return true;
        }

        #endregion

        #region Virtual Functions
        public virtual void Offscreen(Rectangle screen)
        {
            // Horizontally the projectile must be a full AABB width past the left or right edge;
            // vertically only its centre is tested. Leaving deactivates it and turns collisions
            // off but does not make the body static.
            if (((this._geom.Position.X + this._geom.AABB.Width) < screen.Left) || ((this._geom.Position.X - this._geom.AABB.Width) > screen.Right))
            {
                this.Active = false;
                this._geom.CollisionEnabled = false;
            }

            if ((this._geom.Position.Y < screen.Top) || (this._geom.Position.Y > screen.Bottom))
            {
                this.Active = false;
                this._geom.CollisionEnabled = false;
            }
        }

        /// <summary>
        /// While the force timer runs, the launch force is pushed in every frame and gravity stays
        /// as set; once it stops, gravity is switched back on. Update takes seconds, while the
        /// timer counts milliseconds.
        /// </summary>
        public virtual void Update(float gameTime)
        {
            _forceTimer.Update(gameTime * 1000);
            if (_forceTimer.Running == true)
            {
                _body.ApplyForce(_force);
                return;
            }
            else
            {
                _body.IgnoreGravity = false;
            }
        }

        /// <summary>
        /// Only the stored force is reversed; the body's current velocity is left as it is.
        /// </summary>
        public virtual void FlipDirection()
        {
            _force.X *= -1;
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (Active == true)
            {
                _sprite.Draw(spriteBatch, drawPosition);
            }
        }
        #endregion

        #region Drawable
        public bool IgnoreParallax {get;set;}

        public int Layer { get; set; }

        /// <summary>
        /// Reads and writes the physics body's position, so moving the drawable moves the body.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return _body.Position;
            }
            set
            {
                _body.Position = value;
            }
        }

        public Vector2 Scale { get; set; }

        public Vector2 Size
        {
            get { return _sprite.Size; }
        }

        public Color Tint { get; set; }
        #endregion

        #region IReusable
        public bool IsDisposed { get; set; }

        public virtual void ResetForUse()
        {
            Active = true;
            // Unparks the body and clears leftover spin and velocity from its previous use before
            // the timer restarts the push.
            _body.IsStatic = false;
            _geom.CollisionEnabled = true;
            _body.AngularVelocity = 0;
            _body.LinearVelocity = Vector2.Zero;
            _forceTimer.Reset();
            _forceTimer.Start();
        }
        #endregion

        /// <summary>
        /// Base projectiles always report unfriendly and ignore assignments; Shuriken overrides
        /// this to switch collision categories.
        /// </summary>
        public virtual Boolean Friendly
        {
            get
            {
                return false;
            }

            set
            {
                return;
            }
        }

        public virtual void setForce(Vector2 force)
        {
            this._force = force;
        }
    }
}
