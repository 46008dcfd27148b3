using System.Collections.Generic;
using Kapow.Editor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// A playable area built from level data: a camera with one layer per data layer holding the
    /// tile sprites, the level's entities, and the physics the subclass provides.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Made by Load.
        /// </summary>
        protected Camera2D gameCam;

        /// <summary>
        /// Set by the subclass before Load; Load leaves it alone and Update steps it.
        /// </summary>
        protected PhysicsManager _physicsManager;

        /// <summary>
        /// The level data's entities, filled by Load.
        /// </summary>
        protected List<EditorEntity> entities;

        public Level()
        {
        }

        /// <summary>
        /// Builds a new camera with one layer per data layer, in order, and puts each tile sprite,
        /// centred on its position, on its layer. Each tile's texture is registered under its
        /// SpriteSource from "Content/Art/Level Art/".
        /// </summary>
        public virtual void Load(EditorLevelData tempData)
        {
            gameCam = new Camera2D();
            foreach (EditorLayerData layer in tempData.Layers)
            {
                gameCam.Layers.Add(new CameraLayer(layer.Name, layer.Parallax, false));
            }

            foreach (EditorSpriteData spriteData in tempData.SpriteData)
            {
                AssetManager.Instance.AddTexture("Content/Art/Level Art/" + spriteData.SpriteSource, spriteData.SpriteSource);
                Sprite tile = new Sprite(spriteData.SpriteSource);
                tile.Center();
                tile.Position = spriteData.Position;
                gameCam.Layers[spriteData.LayerIndex].Add(tile);
            }

            entities = new List<EditorEntity>(tempData.Entities);
        }

        /// <summary>
        /// Steps the level's physics by the game step's elapsed milliseconds.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            _physicsManager.Update((float)gameTime.ElapsedGameTime.TotalMilliseconds);
        }

        /// <summary>
        /// Draws the visible layers back to front, each in a batch of its own.
        /// </summary>
        public virtual void Draw(SpriteBatch sb)
        {
            foreach (CameraLayer layer in gameCam.Layers)
            {
                if (layer.DrawLayer)
                {
                    layer.Draw(sb, gameCam.Position);
                }
            }
        }
    }
}
