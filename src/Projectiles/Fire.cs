/*
 * Provides a fire projectile. The constructor builds a looping-row animation, a dormant static
 * physics body and a particle emitter. ResetForUse turns the body and emitter back on with fresh
 * particles, and setForce pushes the body and starts a 1500 ms life timer, at whose end Update
 * switches off the emitter, the projectile and its body. A collision with anything whose category
 * is neither Cat1 nor Cat13 also stops the emitter and goes to the base handling. Update takes
 * seconds, so the millisecond animation and timer get the time times 1000, while the emitter gets
 * it as is.
 */
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using Kapow.Kapow2D;

namespace Soldier.Projectiles
{
    class Fire : Projectile
    {
        bool _flipped;
        /// <summary>
        /// _life bounds one shot: setForce starts it, and Update checks it.
        /// </summary>
        Kapow.Timer _life;
        Animation _anim;
        
        public DrawableSquare Hitbox;
        public MultiEmitter FireEmitter;

        public Fire(PhysicsManager _phys)
            : base(_phys)
        {            
            // The frames are fifteen 150 x 125 cells from one row of fire_sheet at y = 375. By x /
            // 150 the order is 0 to 7, then 6, 7, 6, then 3, 2, 1, 0, so the animation runs up the
            // row, flickers between its last two cells and steps back to the first.
            _anim = new Animation();
            Kapow.AssetManager.Instance.AddTexture("Content/Art/Bosses/fire_sheet", "fire_sheet");
            _anim.TheTexture = Kapow.AssetManager.Instance.GetTexture("fire_sheet");
            _anim.addFrame(new Rectangle(0, 375, 150, 125));
            _anim.addFrame(new Rectangle(150, 375, 150, 125));
            _anim.addFrame(new Rectangle(300, 375, 150, 125));
            _anim.addFrame(new Rectangle(450, 375, 150, 125));
            _anim.addFrame(new Rectangle(600, 375, 150, 125));
            _anim.addFrame(new Rectangle(750, 375, 150, 125));
            _anim.addFrame(new Rectangle(900, 375, 150, 125));
            _anim.addFrame(new Rectangle(1050, 375, 150, 125));
            _anim.addFrame(new Rectangle(900, 375, 150, 125));
            _anim.addFrame(new Rectangle(1050, 375, 150, 125));
            _anim.addFrame(new Rectangle(900, 375, 150, 125));
            _anim.addFrame(new Rectangle(450, 375, 150, 125));
            
            _anim.addFrame(new Rectangle(300, 375, 150, 125));
            _anim.addFrame(new Rectangle(150, 375, 150, 125));
            _anim.addFrame(new Rectangle(0, 375, 150, 125));
                      
            _anim.Speed = 1500;
            _anim.Center();

            _forceTimer = new Kapow.Timer("");
            _forceTimer.RunTime = 3000;
            // _life is 1500 ms, counted from setForce.
            _life = new Kapow.Timer("", 1500, false);

            _body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 150, 75,  .1f);
            _body.LinearDragCoefficient = 1;
            _geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 150, 75, 1);
            
            _geom.OnCollision += new CollisionEventHandler(OnCollision);

            // The projectile starts dormant: inactive, static, with no collision or response, and
            // ignoring gravity. Cat22 marks this geom, and Cat3 is the only category it is set to
            // collide with.
            Active = false;
            _body.IsStatic = true;
            _geom.CollisionEnabled = false;
            _geom.CollisionResponseEnabled = false;
            _geom.CollisionCategories = CollisionCategory.Cat22;
            _geom.CollidesWith = CollisionCategory.Cat3;
            _body.LinearDragCoefficient = .1f;
            _body.Mass = .1f;
            _body.IgnoreGravity = true;

            // The hitbox takes the geom's AABB size, 150 x 75 for this unrotated rectangle, placed
            // at the origin.
            Hitbox = new DrawableSquare(Vector2.Zero, new Vector2(_geom.AABB.Width, _geom.AABB.Height));
            Hitbox.Tint = Color.Green;
           
            
            Kapow.AssetManager.Instance.AddTexture("Content/Art/Particle Effects/fire", "fire_particles");
            // The emitter is created 80 above Position, but Update moves it to 30 above Position
            // each frame, level with where Draw puts the animation.
            FireEmitter = new MultiEmitter(50, //maxParticles
                                          "", //emitter name, not important at this time
                                          new Rectangle(-50, 0, 75, 25), //emitter region
                                          new Vector2(Position.X, Position.Y - 80), //position		                                          
                                          500, //emission rate
                                          new Sprite("fire_particles", new Rectangle(0, 0, 20, 20)), //particle sprite
                                          new Kapow.RangedFloat(800.0f, 1200.0f), //life
                                          new Kapow.RangedVector2(new Vector2(0.0f, -90f), new Vector2(0.0f, -130f)), //velocity values
                                          new Kapow.RangedVector2(), //acceleration values
                                          new Kapow.RangedInt(255, 255), //R values
                                          new Kapow.RangedInt(0, 0), //G values
                                          new Kapow.RangedFloat(.7f, 1.3f), //scale
                                          new Kapow.RangedFloat(.7f, 1.3f), //grow by
                                          new Kapow.RangedFloat(-70f, 70f), //rotation degrees
                                          -35);//rotation rate

            // Three more particle sprites from the same fire_particles sheet join the first one.
            FireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(24, 5, 12, 14)));
            FireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(0, 88, 10, 13)));
            FireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(0, 25, 10, 16)));

            // The emitter stays off until ResetForUse turns it on, so a fresh instance emits
            // nothing.
            FireEmitter.Enabled = false;
        }

        /// <summary>
        /// Hits on Cat1 or Cat13 return true without the base handling, so the fire and its
        /// particles carry on. Anything else stops the emitter and hands the contact to
        /// base.OnCollision, whose result is returned.
        /// </summary>
        protected override bool OnCollision(FarseerGames.FarseerPhysics.Collisions.Geom g1, FarseerGames.FarseerPhysics.Collisions.Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            if (g2.CollisionCategories != CollisionCategory.Cat1
                && g2.CollisionCategories != CollisionCategory.Cat13)
            {
                FireEmitter.Enabled = false;
                return base.OnCollision(g1, g2, contactList);
            }
            return true;
        }

        /// <summary>
        /// The force is applied in one call, not every frame, so the push comes once. The life
        /// timer starts at the same moment, giving each shot 1500 ms.
        /// </summary>
        public override void setForce(Vector2 force)
        {
            _body.ApplyForce(force);
            _life.Start();
        }

        /// <summary>
        /// gameTime is in seconds here: a 0.016 s frame advances the emitter by 0.016, and the
        /// animation and _life by 16 ms.
        /// </summary>
        public override void Update(float gameTime)
        {
            FireEmitter.Update(gameTime);            
            _anim.Update(gameTime * 1000);
            _life.Update(gameTime * 1000);
            // The emitter trails the body 30 above Position, matching Draw's offset.
            FireEmitter.Position = new Vector2(Position.X, Position.Y - 30);

            // On expiry the emitter, Active and the body are all turned off. ResetForUse is what
            // turns the body and emitter back on.
            if (_life.Expired)
            {
                FireEmitter.Enabled = false;
                Active = false;
                _body.Enabled = false;
            }
        }

        /// <summary>
        /// Readies a spent instance. It rewinds to the first frame, turns the body and emitter on
        /// with fresh particles, and undoes the facing so a shot that was flipped starts unflipped.
        /// </summary>
        public override void ResetForUse()
        {
            base.ResetForUse();
            _anim.CurrentFrame = 0;
            _body.Enabled = true;
            FireEmitter.Enabled = true;
            FireEmitter.Reset();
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

        /// <summary>
        /// Only the animation is drawn, 30 above drawPosition; the Hitbox and the emitter are not
        /// drawn here.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (Active)
            {
                _anim.Draw(spriteBatch, new Vector2(drawPosition.X , drawPosition.Y - 30));
            }
        }
    }
}
