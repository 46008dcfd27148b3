using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// One region of a texture, drawn with an origin, a rotation in degrees, a per-axis scale, an
    /// optional horizontal flip and a tint.
    /// </summary>
    public class Sprite : Drawable
    {
        /// <summary>
        /// An empty sprite; its texture and source are set afterwards.
        /// </summary>
        public Sprite()
        {
            Tint = Color.White;
            Scale = Vector2.One;
        }

        /// <summary>
        /// The whole texture registered under textureKey with the AssetManager.
        /// </summary>
        public Sprite(string textureKey)
            : this()
        {
            TheTexture = AssetManager.Instance.GetTexture(textureKey);
            Source = TheTexture.Bounds;
        }

        /// <summary>
        /// The region source of the texture registered under textureKey.
        /// </summary>
        public Sprite(string textureKey, Rectangle source)
            : this()
        {
            TheTexture = AssetManager.Instance.GetTexture(textureKey);
            Source = source;
        }

        public Texture2D TheTexture { get; set; }

        /// <summary>
        /// The region of the texture that is drawn.
        /// </summary>
        public Rectangle Source { get; set; }

        /// <summary>
        /// The point of the source region, in source pixels, that lands on the draw position and
        /// that the sprite rotates about.
        /// </summary>
        public Vector2 Origin { get; set; }

        /// <summary>
        /// In degrees.
        /// </summary>
        public float Rotation { get; set; }

        public bool FlipHorizontal { get; set; }

        /// <summary>
        /// Puts the origin at the middle of the source region, so the position is the sprite's
        /// centre.
        /// </summary>
        public void Center()
        {
            Origin = new Vector2(Source.Width / 2f, Source.Height / 2f);
        }

        #region Drawable
        public bool IgnoreParallax { get; set; }

        public int Layer { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 Scale { get; set; }

        /// <summary>
        /// The source region's size after scaling.
        /// </summary>
        public Vector2 Size
        {
            get { return new Vector2(Source.Width * Scale.X, Source.Height * Scale.Y); }
        }

        public Color Tint { get; set; }

        /// <summary>
        /// Draws the source region at drawPosition, inside a batch the caller has begun.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            SpriteEffects effects = FlipHorizontal ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            spriteBatch.Draw(TheTexture, drawPosition, Source, Tint, MathHelper.ToRadians(Rotation), Origin, Scale, effects, 0f);
        }
        #endregion
    }
}
