using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// A solid rectangle in the tint colour, drawn centred on its draw position.
    /// </summary>
    public class DrawableSquare : Drawable
    {
        private readonly Vector2 _size;

        /// <summary>
        /// A rectangle of size pixels at position.
        /// </summary>
        public DrawableSquare(Vector2 position, Vector2 size)
        {
            Position = position;
            _size = size;
            Scale = Vector2.One;
            Tint = Color.White;
        }

        #region Drawable
        public bool IgnoreParallax { get; set; }

        public int Layer { get; set; }

        public Vector2 Position { get; set; }

        /// <summary>
        /// Stretches the rectangle on each axis.
        /// </summary>
        public Vector2 Scale { get; set; }

        public Vector2 Size
        {
            get { return _size; }
        }

        public Color Tint { get; set; }

        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            float width = _size.X * Scale.X;
            float height = _size.Y * Scale.Y;
            Rectangle area = new Rectangle((int)(drawPosition.X - width / 2f), (int)(drawPosition.Y - height / 2f), (int)width, (int)height);
            spriteBatch.Draw(AssetManager.Instance.BlankTexture(), area, Tint);
        }
        #endregion
    }
}
