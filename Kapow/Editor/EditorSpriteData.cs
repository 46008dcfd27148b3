using Microsoft.Xna.Framework;

namespace Kapow.Editor
{
    /// <summary>
    /// One placed tile: its art name, the centre it sits at, and the index of its layer in
    /// EditorLevelData.Layers.
    /// </summary>
    public class EditorSpriteData
    {
        /// <summary>
        /// The tile's texture name under "Content/Art/Level Art/"; also its collision name.
        /// </summary>
        public string SpriteSource { get; set; }

        /// <summary>
        /// The tile's centre.
        /// </summary>
        public Vector2 Position { get; set; }

        public int LayerIndex { get; set; }
    }
}
