using System.Collections.Generic;

namespace Kapow.Editor
{
    /// <summary>
    /// A level file's contents: its layers back to front, every tile sprite of every layer, and
    /// its entities.
    /// </summary>
    public class EditorLevelData
    {
        public EditorLevelData()
        {
            Layers = new List<EditorLayerData>();
            SpriteData = new List<EditorSpriteData>();
            Entities = new List<EditorEntity>();
        }

        public List<EditorLayerData> Layers { get; private set; }

        /// <summary>
        /// The tile sprites of all layers; each names its layer by index.
        /// </summary>
        public List<EditorSpriteData> SpriteData { get; private set; }

        public List<EditorEntity> Entities { get; private set; }
    }
}
