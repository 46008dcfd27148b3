/*
 * Reads a level XML file into EditorLevelData with LINQ to XML: layers with their tile sprites
 * first, then entities. Sprites are stored in one flat list and point to their layer by index.
 */
using System.Xml.Linq;
using Kapow.Editor;
using Microsoft.Xna.Framework;

namespace Kapow
{
    public partial class AssetManager
    {
        /// <summary>
        /// Reads the level file assetPath + ".xml" (relative to the current directory): its
        /// Layer elements in order (back to front) with their Sprite elements, and its Entity
        /// elements. Other elements (Title, Background) are for the game's own readers.
        /// </summary>
        public EditorLevelData LoadLevel(string assetPath)
        {
            XElement root = XDocument.Load(assetPath + ".xml").Root;
            EditorLevelData data = new EditorLevelData();

            foreach (XElement layer in root.Elements("Layer"))
            {
                // The layer is added before its sprites, so Layers.Count - 1 is its index: sprites
                // under the second Layer element get LayerIndex 1. A missing ParallaxX or
                // ParallaxY means 1, which scrolls with the world.
                data.Layers.Add(new EditorLayerData
                {
                    Name = (string)layer.Attribute("Name"),
                    Parallax = new Vector2((float?)layer.Attribute("ParallaxX") ?? 1f, (float?)layer.Attribute("ParallaxY") ?? 1f)
                });

                foreach (XElement sprite in layer.Elements("Sprite"))
                {
                    // X and Y are required: casting a missing attribute to float throws.
                    data.SpriteData.Add(new EditorSpriteData
                    {
                        SpriteSource = (string)sprite.Attribute("Source"),
                        Position = new Vector2((float)sprite.Attribute("X"), (float)sprite.Attribute("Y")),
                        LayerIndex = data.Layers.Count - 1
                    });
                }
            }

            foreach (XElement element in root.Elements("Entity"))
            {
                // Width and Height default to 0 when absent, but X and Y must be present.
                EditorEntity entity = new EditorEntity
                {
                    Name = (string)element.Attribute("Name"),
                    Position = new Vector2((float)element.Attribute("X"), (float)element.Attribute("Y")),
                    Size = new Vector2((float?)element.Attribute("Width") ?? 0f, (float?)element.Attribute("Height") ?? 0f)
                };
                // Values of the child Attribute elements, kept in file order.
                foreach (XElement attribute in element.Elements("Attribute"))
                {
                    entity.AttributeValues.Add(attribute.Value);
                }
                data.Entities.Add(entity);
            }

            return data;
        }
    }
}
