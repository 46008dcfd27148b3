/*
 * A breakable cage that loops an idle animation while its health is above zero and shows a
 * one-frame break animation once Damage takes health to zero or below. Health starts at 1, so a
 * single Damage call breaks it. PlayerNear reports a player inside a box around the cage, but only
 * while the cage is intact. Reset, or writing false to Broken, restores health.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Level_Objects
{
    class Cage : Drawable
    {
        Animation _cageAnim;
        Animation _cageBreakAnim;

        /// <summary>
        /// One hit breaks the cage: Damage takes 1 to 0 and returns true.
        /// </summary>
        int _health = 1;

        /// <summary>
        /// Reads true while health is above zero. Writing false restores health to 1 and rewinds
        /// the break animation; writing true does nothing.
        /// </summary>
        public bool Broken
        {
            get
            {
                return _health > 0;
            }
            set
            {
                if (value == false)
                {
                    _health = 1;
                    _cageBreakAnim.CurrentFrame = 0;
                }
            }
        }

        public Cage(Vector2 loc)
        {
            AssetManager.Instance.AddTexture("Content/Art/Objects/cage_sheet", "cage_sheet");
            
            _cageAnim = new Animation();
            _cageAnim.Speed = 1200;            
            _cageAnim.TheTexture = AssetManager.Instance.GetTexture("cage_sheet");
            _cageAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _cageAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _cageAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _cageAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _cageAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _cageAnim.Center();

            _cageBreakAnim = new Animation();
            _cageBreakAnim.Speed = 750;
            _cageBreakAnim.Loop = false;
            _cageBreakAnim.TheTexture = AssetManager.Instance.GetTexture("cage_sheet");
            // The break animation is a single cell at (1350, 500).
            _cageBreakAnim.addFrame(new Rectangle(1350, 500, 150, 125));
            _cageBreakAnim.Center();

            Position = loc;
        }

        public void Update(float gameTime)
        {
            // Only the animation matching the current health advances, so the idle loop holds its
            // frame once the cage breaks.
            if (_health > 0)
            {
                _cageAnim.Update(gameTime);
            }
            else
            {
                _cageBreakAnim.Update(gameTime);
            }
        }

        /// <summary>
        /// Damages the cage
        /// </summary>
        /// <returns>Broken</returns>
        public bool Damage()
        {
            // Health keeps falling on later calls, so a second hit leaves -1; the result stays
            // true until Reset or the Broken setter puts back 1.
            _health--;
            return _health <= 0;
        }

        public bool PlayerNear(Vector2 playerPos)
        {
            // The box is 200 wide and 150 tall with open edges. With the cage at (500, 300), a
            // player at (590, 360) is near, but one at (600, 300) is not.
            if (playerPos.Y > Position.Y - 75 && playerPos.Y < Position.Y + 75 && playerPos.X > Position.X - 100 && playerPos.X < Position.X + 100 && _health > 0)
            {
                return true;
            }

            return false;
        }

        public void Reset()
        {
            // Unlike the Broken setter, this does not rewind the break animation's frame.
            _health = 1;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (_health > 0)
            {
                _cageAnim.Draw(spriteBatch, drawPosition);
            }
            else
            {
                _cageBreakAnim.Draw(spriteBatch, drawPosition);
            }
        }

        #region Drawable
        public bool IgnoreParallax
        {
            get;
            set;
        }

        public int Layer
        {
            get;
            set;
        }

        public Vector2 Position
        {
            get;
            set;
        }

        public Vector2 Scale
        {
            get;
            set;
        }

        public Vector2 Size
        {
            // Reports zero rather than the 150x125 frame size.
            get { return Vector2.Zero; }
        }

        public Color Tint
        {
            get;
            set;
        }
        #endregion
    }
}
