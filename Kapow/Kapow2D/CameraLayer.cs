using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// One depth of a camera: drawables that scroll by the same parallax factor and are drawn in
    /// one batch with one blend state, first item first.
    /// </summary>
    public class CameraLayer
    {
        /// <summary>
        /// name is a label (it may repeat); parallax scales how far the layer scrolls with the
        /// camera ((1,1) moves with the world).
        /// </summary>
        public CameraLayer(string name, Vector2 parallax, bool sortEveryFrame)
        {
            Parallax = parallax;
            SortEveryFrame = sortEveryFrame;
            DrawList = new List<Drawable>();
            DrawLayer = true;
            TheBlendState = BlendState.AlphaBlend;
        }

        public Vector2 Parallax { get; private set; }

        /// <summary>
        /// The items in draw order: later items draw on top.
        /// </summary>
        public List<Drawable> DrawList { get; private set; }

        /// <summary>
        /// False hides the layer.
        /// </summary>
        public bool DrawLayer { get; set; }

        /// <summary>
        /// Reorders the items by their Layer value before each draw, keeping the order of equal
        /// values.
        /// </summary>
        public bool SortEveryFrame { get; set; }

        public BlendState TheBlendState { get; set; }

        public void Add(Drawable item)
        {
            DrawList.Add(item);
        }

        /// <summary>
        /// Draws every item at its position less the camera position scaled by the parallax (or
        /// unscaled for items that ignore parallax), in a batch of its own.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch, Vector2 cameraPosition)
        {
            if (SortEveryFrame)
            {
                List<Drawable> sorted = DrawList.OrderBy(item => item.Layer).ToList();
                DrawList.Clear();
                DrawList.AddRange(sorted);
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, TheBlendState);
            foreach (Drawable item in DrawList)
            {
                Vector2 scroll = item.IgnoreParallax ? cameraPosition : cameraPosition * Parallax;
                item.Draw(spriteBatch, item.Position - scroll);
            }
            spriteBatch.End();
        }
    }
}
