/*
 * A level object that draws a still frame until OnFire is set, then switches to a looping
 * four-frame burn and turns on a particle emitter placed just above its starting point. The owner
 * passes elapsed milliseconds to Update each frame and draws it with Draw. PlayerNear lets callers
 * detect an unlit fire within reach.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Level_Objects
{
    public class Fire : Drawable
    {
        #region Vars

        private Animation _object;
        private Animation _objectFire;
        private MultiEmitter _fireEmitter;

        public bool OnFire;

        #endregion

        public Fire(Vector2 loc, int random)
        {
            AssetManager.Instance.AddTexture(@"Content/Art/Objects/fires", "fires_sheet");
            AssetManager.Instance.AddTexture(@"Content/Art/Particle Effects/fire", "fire_particles");

            int rowy = 0;

            _object = new Kapow.Kapow2D.Animation();
            _object.Speed = 0f;
            _object.TheTexture = AssetManager.Instance.GetTexture("fires_sheet");
            _object.addFrame(new Rectangle(600, rowy, 150, 150));
            _object.Center();

            _objectFire = new Kapow.Kapow2D.Animation();
            _objectFire.Speed = 450f;
            _objectFire.Loop = true;
            _objectFire.TheTexture = AssetManager.Instance.GetTexture("fires_sheet");
            _objectFire.addFrame(new Rectangle(0, rowy, 150, 150));
            _objectFire.addFrame(new Rectangle(150, rowy, 150, 150));
            _objectFire.addFrame(new Rectangle(300, rowy, 150, 150));
            _objectFire.addFrame(new Rectangle(450, rowy, 150, 150));
            _objectFire.Center();
            
            _objectFire.Update(16);
            _object.Update(16);

            Position = loc;

            // The emitter's position is fixed here from loc, 35 units higher, so changing Position
            // later does not move the particles.
            _fireEmitter = new Kapow.Kapow2D.MultiEmitter(6, "", new Rectangle(-50, 0, 75, 25), new Vector2(loc.X, loc.Y - 35),
                50, new Sprite("fire_particles", new Rectangle(0, 0, 20, 20)), new RangedFloat(1200f, 1500f), new RangedVector2(new Vector2(0f, -90f), new Vector2(0f, -130f)), new RangedVector2(),
                new RangedInt(255, 255), new RangedInt(0, 0), new RangedFloat(), new RangedFloat(), new RangedFloat(), 0f);

            _fireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(24, 5, 12, 14)));
            _fireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(0, 88, 10, 13)));
            _fireEmitter.AddSprite(new Sprite("fire_particles", new Rectangle(0, 25, 10, 16)));

            // Stays off until Update sees OnFire; nothing in this class turns it off again.
            _fireEmitter.Enabled = false;
        }

        public void Update(float gameTime)
        {
            // Update receives milliseconds while the emitter takes seconds, so a 16 ms frame
            // passes 0.016; the emitter is updated even while disabled.
            _fireEmitter.Update(gameTime / 1000);

            if (!OnFire)
            {
                _object.Update(gameTime);
            }
            else
            {
                _fireEmitter.Enabled = true;
                _objectFire.Update(gameTime);
            }
        }

        public bool PlayerNear(Vector2 playerPos)
        {
            // Strict test of a 200×150 box centred on Position. With Position at (500, 300), a
            // player at (590, 360) counts as near, but one at (600, 300) does not. A lit fire is
            // never near.
            if (playerPos.Y > Position.Y - 75 && playerPos.Y < Position.Y + 75 && playerPos.X > Position.X - 100 && playerPos.X < Position.X + 100 && !OnFire)
            {
                return true;
            }

            return false;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (!OnFire)
            {
                _object.Draw(spriteBatch, drawPosition);
            }
            else
            {
                _objectFire.Draw(spriteBatch, drawPosition);
            }
        }

        #region Properties

        public bool IgnoreParallax { get; set; }
        public int Layer { get; set; }
        public Vector2 Position { get; set; }
        public Vector2 Scale { get; set; }
        public Vector2 Size { get { return Vector2.Zero; } }
        public Color Tint { get; set; }

        #endregion

    }
}
