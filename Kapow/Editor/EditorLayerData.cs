using Microsoft.Xna.Framework;

namespace Kapow.Editor
{
    /// <summary>
    /// One layer of a level file; Level.Load makes a camera layer of it.
    /// </summary>
    public class EditorLayerData
    {
        public string Name { get; set; }

        public Vector2 Parallax { get; set; }
    }
}
