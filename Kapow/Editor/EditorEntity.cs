using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Kapow.Editor
{
    /// <summary>
    /// A named marker placed in a level (player start, enemy, trap ...) with its attribute strings
    /// in file order.
    /// </summary>
    public class EditorEntity
    {
        public EditorEntity()
        {
            AttributeValues = new List<string>();
        }

        public string Name { get; set; }

        public Vector2 Position { get; set; }

        public Vector2 Size { get; set; }

        public List<string> AttributeValues { get; private set; }
    }
}
