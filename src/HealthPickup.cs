/*
 * Holds a collectible health item at a fixed position and draws its sprite until Picked is set;
 * nothing here sets Picked to true or reads the parallax, layer, scale or tint properties.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier
{
    public class HealthPickup : Drawable
    {
        Sprite _sprite;
        public bool Picked;

        public HealthPickup(Vector2 pos)
        {
            Picked = false;
            Position = pos;
            AssetManager.Instance.AddTexture("Content/Art/Objects/health", "health");
            _sprite = new Sprite("health", new Rectangle(0, 0, 23, 30));
            // The origin is half of the 23×30 frame, so the sprite is centred on the draw
            // position.
            _sprite.Origin = new Vector2(11.5f, 15);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            if (!Picked)
            {
                _sprite.Draw(spriteBatch, drawPosition);
            }
        }

        #region Getters/Setters

        public bool IgnoreParallax { get; set; }

        public int Layer { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 Scale { get; set; }

        /// <summary>
        /// Always reports a zero size, whatever the sprite's frame.
        /// </summary>
        public Vector2 Size { get { return new Vector2(); } }

        public Color Tint { get; set; }

        #endregion
    }
}
