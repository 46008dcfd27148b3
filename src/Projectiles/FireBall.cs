/*
 * A fire projectile that starts inactive with collisions off. setForce launches it and starts a
 * two-second life timer. Update advances the animation, the trailing particle emitter and the life
 * timer, converting seconds to milliseconds. The fireball goes inactive when the life runs out,
 * when it hits a Cat3 geometry, or when it leaves the screen. ResetForUse turns the body and
 * emitter back on and clears the flip so the object can be fired again. Draw shows it only while
 * Active, mirrored to match the stored flip.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Projectiles
{
    class FireBall : Projectile
    {
        /// <summary>
        /// Holds the facing set by FlipDirection. Draw re-applies it to the animation every frame.
        /// </summary>
        bool _flipped = false;

        Animation _anim;     // who knew projectiles had animations?

        /// <summary>
        /// Measured in milliseconds and started by setForce.
        /// </summary>
        Timer _life;        // when does the snowball melt? It's just melting
        public DrawableSquare Hitbox;

        public MultiEmitter FireEmitter;         // points away from throw direction

        float _opacity;
        public FireBall(PhysicsManager _phys)
            : base(_phys)
        {
            _anim = new Animation();
            AssetManager.Instance.AddTexture("Content/Art/Bosses/fire_sheet", "fire_sheet");

            _anim.TheTexture = AssetManager.Instance.GetTexture("fire_sheet");
			 // Four 150x125 frames from the row at y=625, looping at speed 600.
			 _anim.addFrame(new Rectangle(0, 625, 150, 125));
			 _anim.addFrame(new Rectangle(150, 625, 150, 125));
			 _anim.addFrame(new Rectangle(300, 625, 150, 125));
			 _anim.addFrame(new Rectangle(450, 625, 150, 125));
			 _anim.Speed = 600.0f;
			 _anim.Center();

            // A light 40x40 body that ignores gravity, with almost no drag, so a launched fireball
            // keeps moving under the applied force.
            _body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, .1f);
            _geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 40, 40, 1);
            _geom.OnCollision += new CollisionEventHandler(OnCollision);

            Active = false;

            _body.IgnoreGravity = true;

            // The fireball is created disabled. It is in Cat22 and reacts only to Cat3.
            _geom.CollisionEnabled = false;
            _geom.CollisionResponseEnabled = false;
            _geom.CollisionCategories = CollisionCategory.Cat22;
            _geom.CollidesWith = CollisionCategory.Cat3;

            _body.LinearDragCoefficient = .01f;
            _body.Mass = .1f;

            _forceTimer = new Timer("");
            _forceTimer.RunTime = 3000;

            _life = new Timer("", 2000, false);
            // Sized from the geometry's bounding box, 40x40 here.
            Hitbox = new DrawableSquare(Vector2.Zero, new Vector2(_geom.AABB.Width, _geom.AABB.Height));

            Hitbox.Tint = Color.Green;

            AssetManager.Instance.AddTexture("Content/Art/Particle Effects/fire", "fire_particles");

            FireEmitter = new MultiEmitter(60, "",
                new Rectangle(0, 0, 50, 50),                                        // spawn
                new Vector2((Position.X + 25), (Position.Y - 80)),                  // position
                500,                                                                // duration
                new Sprite("fire_particles", new Rectangle(0, 0, 20, 20)),          // sprite
                new RangedFloat(800, 900),                                       // speed range
                new RangedVector2(new Vector2(0, -90), new Vector2(0, -130)),                                   // initial vector
                new RangedVector2(),                                        // direction
                new RangedInt(255, 255),                                            // opacity range
                new RangedInt(0, 0),                                                // fade range
                new RangedFloat(.7f, 1.3f),                                       // scale range
                new RangedFloat(.7f, 1.3f),                                         //scale change
                new RangedFloat(-70, 70),                                    //rotate range
                -35                                                                //rotate speed
                );

            FireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(24, 5, 12, 14)));
            FireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(0, 88, 10, 13)));
            FireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(0, 25, 10, 16)));

            // Stays off until ResetForUse, so unused fireballs emit nothing.
            FireEmitter.Enabled = false;

        }
        // methods ==============================================

        // deal with collision ; fire dies after hittin anything 
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Only a Cat3 contact stops the fireball; it then goes static and drops its collision
            // and emitter. True is returned in every case.
            if (g2.CollisionCategories == CollisionCategory.Cat3)
            {
                Active = false;
                _body.IsStatic = true;
                _geom.CollisionEnabled = false;
                FireEmitter.Enabled = false;
            }

            return true;
        }

        // apply force as object is fired frmo boss
        public override void setForce(Vector2 force)
        {
            _body.ApplyForce(force);
            _life.Start();
        }
        public override void Update(float gameTime)
        {
            FireEmitter.Update(gameTime);
            FireEmitter.Position = new Vector2(Position.X + 10, Position.Y);
            // Update receives seconds, so the animation and life timers get milliseconds: 0.016 s
            // becomes 16.
            _anim.Update(gameTime * 1000);

            _life.Update(gameTime * 1000);  

            // Disabling the body freezes the expired fireball until ResetForUse re-enables it.
            if (_life.Expired)
            {
                FireEmitter.Enabled = false;
                Active = false;
                _body.Enabled = false;
            }
        }
        public override void ResetForUse()
        {
            base.ResetForUse();
            _anim.CurrentFrame = 0;
            _body.Enabled = true;
            FireEmitter.Enabled = true;

            _anim.FlipHorizontal = false;
            _flipped = false;

        }
        // match fire to snowball, in case 
        public override void FlipDirection()
        {
            base.FlipDirection();
            _flipped = true;
            _anim.FlipHorizontal = true;
        }
        // explode and remove when offscreen
        public override void Offscreen(Rectangle screen)
        {
            // The horizontal test allows one box width of margin. With width 40 on a 0..1280
            // screen, it fires below X = -40 or above X = 1320. The vertical test uses the bare
            // edges.
            if (_geom.Position.X + _geom.AABB.Width < screen.Left || _geom.Position.X - _geom.AABB.Width > screen.Right)
            {
                Active = false;
                _geom.CollisionEnabled = false;
                FireEmitter.Enabled = false;
                // Unlike the collision and life cases, leaving the screen also resets the emitter.
                FireEmitter.Reset();
            }
            if (_geom.Position.Y < screen.Top || _geom.Position.Y > screen.Bottom)
            {
                Active = false;
                _geom.CollisionEnabled = false;
                FireEmitter.Enabled = false;
                FireEmitter.Reset();

            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (Active == true)
            {
                // The flip is set here on every draw, so a pooled animation can't keep a facing
                // from an earlier use.
                if (_flipped == true)
                {
                    _anim.FlipHorizontal = true;
                }
                else
                {
                    _anim.FlipHorizontal = false;
                }
                _anim.Draw(spriteBatch, drawPosition);
            }
        }
    }
}
