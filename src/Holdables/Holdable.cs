/*
 * Defines a pickup object that lives on a Farseer body and geometry. Position, Enabled and Size
 * read straight from that body and the sprite. InHand is the shared flag: Update sets the held or
 * free look from it, Draw shows the object only while it is free, and the throw and drop methods
 * here only clear it.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Holdables
{
    public class Holdable : Drawable
    {
        public bool InHand { get; set; }
        public bool IgnoreParallax { get; set; }
        public int Layer { get; set; }

        protected Sprite _sprite;

        /// <summary>
        /// Reads and writes the physics body directly, so _body must be assigned before Position,
        /// Enabled, Size or any method that uses them.
        /// </summary>
        public Vector2 Position
        {
            get { return _body.Position; }
            set { _body.Position = value; }
        }

        public Vector2 Size
        {
            // The sprite's source size times Scale. While the item is held, Update sets Scale to
            // (1, 3), so a 20 by 10 source reports 20 by 30.
            get { return new Vector2(_sprite.Source.Width * Scale.X, _sprite.Source.Height * Scale.Y); }
        }

        public Vector2 Scale { get; set; }
        public Color Tint { get; set; }

        protected Sprite _prompt;

        public Vector2 StartPos;
        public Body _body;
        public Geom _geom;

        public bool Enabled
        {
            get { return _body.Enabled; }
            set { _body.Enabled = value; }
        }

        public Holdable()
        {
            AssetManager.Instance.AddTexture("Content/Art/HUD/pickup_prompt", "pickup_prompt");
            _prompt = new Sprite("pickup_prompt", new Rectangle(0, 0, 30, 42));
            _prompt.Center();

            Scale = Vector2.One;
        }

        protected virtual bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            return true;
        }

        public void OutOfBounds(Rectangle _bounds)
        {
            // Points on the rectangle's edges count as inside. Outside it, the body stops and
            // jumps back to StartPos.
            if (Position.X < _bounds.Left || Position.X > _bounds.Right || Position.Y < _bounds.Top || Position.Y > _bounds.Bottom)
            {
                _body.LinearVelocity = Vector2.Zero;
                _body.Position = StartPos;
            }
        }

        public virtual void Update(float gameTime) 
        { 
            if (InHand) 
            { 
                Scale = new Vector2(1, 3);
                _body.Rotation = 0;
            } 
            else 
            { 
                Scale = Vector2.One; 
            }
            // Collision is off while the body moves upward (negative Y) faster than 100. Every
            // other call switches it back on.
            if (_body.LinearVelocity.Y < -100)
            {
                _geom.CollisionEnabled = false;
            }
            else
            {
                _geom.CollisionEnabled = true;
            }
        }

        public bool PlayerNear(Vector2 _loc)
        {
            // A strict box reaching twice Size on each side: a 20 by 10 item at (100, 100) accepts
            // X in (60, 140) and Y in (80, 120).
            return _loc.X > Position.X - Size.X * 2 && _loc.X < Position.X + Size.X * 2 &&
            _loc.Y > Position.Y - Size.Y * 2 && _loc.Y < Position.Y + Size.Y * 2;
        }

        public virtual void Throw(bool flip) 
        {
            InHand = false;
        }

        public virtual void ThrowUp()
        {
            InHand = false;
        }

        public virtual void Drop() 
        {
            InHand = false;
        }

        public virtual void Draw(SpriteBatch spriteBatch, Microsoft.Xna.Framework.Vector2 drawPosition)
        {
            if (!InHand)
            {
                _sprite.Draw(spriteBatch, drawPosition);
                // The prompt sits one object height above the draw position.
                _prompt.Draw(spriteBatch, new Vector2(drawPosition.X, drawPosition.Y - Size.Y));
            }
        }
    }
}
