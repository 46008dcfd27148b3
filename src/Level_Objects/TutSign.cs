/*
 * A tutorial sign at a world position that holds a centred message sprite. ToggleDisplay returns
 * true for exactly one call: the first call made with the player inside a 100 by 100 box around
 * the sign. The next call, and every call after it, returns false. Draw renders nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.Level_Objects
{
    class TutSign : Drawable
    {
        public Sprite Message;
        bool _show;
        public bool Shown;

        public TutSign(Vector2 loc, Sprite image)
        {
            Position = loc;
            Message = image;
            Message.Center();
        }

        public bool ToggleDisplay(Vector2 pLoc)
        {
            if (!_show && !Shown)
            {
                // The bounds are strict: with the sign at (100, 100), a player at (149, 120)
                // triggers it, but a player at (150, 120) does not.
                if (pLoc.X > Position.X - 50 && pLoc.X < Position.X + 50
                    && pLoc.Y > Position.Y - 50 && pLoc.Y < Position.Y + 50)
                {
                    _show = true;
                    Shown = true;
                }
            }
            else
            {
                _show = false;
            }

            return _show;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            
        }

        public bool IgnoreParallax { get; set; }

        public int Layer { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 Scale { get; set; }

        public Vector2 Size
        {
            get { return Vector2.Zero; }
        }

        public Color Tint { get; set; }
    }
}
