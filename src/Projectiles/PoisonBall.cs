/*
 * Implements a reusable boss projectile. The constructor builds a non-looping seven-frame
 * animation and a small physics body that starts inactive with collisions off. setForce launches
 * it and starts a life timer. Update advances the animation and the life timer and disables the
 * body when time runs out, OnCollision stops it against Cat3, and ResetForUse prepares it for the
 * next launch. Draw shows it only while Active.
 */
using Kapow.Kapow2D;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Kapow;

namespace Soldier.Projectiles
{
    /// <summary>
    /// Boss projectile: a 40 by 40 body with no gravity that goes inactive on hitting Cat3 or
    /// after 1 s of life.
    /// </summary>
    class PoisonBall : Projectile
    {
        bool _flipped;
        Animation _anim;
        Timer _life;

        public DrawableSquare Hitbox;

        public PoisonBall(PhysicsManager _phys) : base(_phys)
        {
            _anim = new Animation();
            AssetManager.Instance.AddTexture("Content/Art/Bosses/poison_sheet", "poison_sheet");
            _anim.TheTexture = AssetManager.Instance.GetTexture("poison_sheet");
            _anim.addFrame(new Rectangle(0, 625, 150, 125));
            _anim.addFrame(new Rectangle(150, 625, 150, 125));
            _anim.addFrame(new Rectangle(300, 625, 150, 125));
            _anim.addFrame(new Rectangle(450, 625, 150, 125));
            _anim.addFrame(new Rectangle(600, 625, 150, 125));
            _anim.addFrame(new Rectangle(750, 625, 150, 125));
            _anim.addFrame(new Rectangle(900, 625, 150, 125));
            _anim.Speed = 600f;
            _anim.Center();
            _anim.Loop = false;

            _body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, 0.1f);
            // The geom matches the body's size, and the Hitbox below takes its size from this
            // geom's bounds.
            _geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 40, 40, 1.0f);
            _geom.OnCollision += new CollisionEventHandler(OnCollision);
            Active = false;
            _body.IgnoreGravity = true;
            // Collisions start disabled here, so nothing reaches OnCollision until they are turned
            // on.
            _geom.CollisionEnabled = false;
            _geom.CollisionResponseEnabled = false;
            _geom.CollisionCategories = FarseerGames.FarseerPhysics.CollisionCategory.Cat22;
            _geom.CollidesWith = FarseerGames.FarseerPhysics.CollisionCategory.Cat3;
            _body.LinearDragCoefficient = 0.1f;
            _body.Mass = 0.1f;
            // _forceTimer gets a run time of 3000 but is not started here.
            _forceTimer = new Timer("");
            _forceTimer.RunTime = 3000f;

            // Set to 1000 on a timer that Update feeds in milliseconds, so the ball lives one
            // second from launch.
            _life = new Timer("", 1000f, false);
            Hitbox = new DrawableSquare(Vector2.Zero, new Vector2(_geom.AABB.Width, _geom.AABB.Height));
            Hitbox.Tint = Color.Green;
        }

        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Only geoms in exactly Cat3 stop the ball; a geom carrying more flags fails
            // this equality test.
            if (g2.CollisionCategories == FarseerGames.FarseerPhysics.CollisionCategory.Cat3)
            {
                Active = false;
                // Made static so the ball stops where it hit rather than sliding on.
                _body.IsStatic = true;
                _geom.CollisionEnabled = false;
            }
            // Returns true in every case, including hits on other categories.
            return true;
        }

        public override void setForce(Vector2 force)
        {
            _body.ApplyForce(force);
            // Life counts from launch, not from ResetForUse.
            _life.Start();
        }

        public override void Update(float gameTime)
        {
            // gameTime is scaled by 1000, so both the animation and the life timer advance in
            // milliseconds: a 0.016 frame adds 16.
            _anim.Update(gameTime * 1000.0f);
            _life.Update(gameTime * 1000.0f);

            // Update does not check Active, so the life timer keeps counting after a Cat3 hit as
            // well.
            if (_life.Expired)
            {
                Active = false;
                _body.Enabled = false;
            }
        }

        public override void ResetForUse()
        {
            base.ResetForUse();
            _anim.CurrentFrame = 0;
            // Re-enables the body that life expiry disabled, so a reused ball can move again.
            _body.Enabled = true;
            _anim.FlipHorizontal = false;
            _flipped = false;
        }

        public override void FlipDirection()
        {
            base.FlipDirection();
            _flipped = true;
            _anim.FlipHorizontal = true;
            _sprite.Rotation = 50;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (Active)
            {
                // Drawn from _anim, not from the base sprite.
                _anim.Draw(spriteBatch, drawPosition);
            }
        }
    }
}
