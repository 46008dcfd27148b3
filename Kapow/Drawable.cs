using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow
{
    /// <summary>
    /// Anything a camera layer can hold and draw. The layer turns Position into a screen position
    /// and calls Draw inside a begun batch.
    /// </summary>
    public interface Drawable
    {
        bool IgnoreParallax { get; set; }
        int Layer { get; set; }
        Vector2 Position { get; set; }
        Vector2 Scale { get; set; }
        Vector2 Size { get; }
        Color Tint { get; set; }
        void Draw(SpriteBatch spriteBatch, Vector2 drawPosition);
    }
}
