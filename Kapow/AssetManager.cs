using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow
{
    /// <summary>
    /// Loads textures and fonts by content path (starting with "Content/", no extension) and
    /// keeps them under names. The first registration of a name wins.
    /// </summary>
    public partial class AssetManager
    {
        private Game _game;
        private ContentManager _content;
        private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
        private Dictionary<string, SpriteFont> _fonts = new Dictionary<string, SpriteFont>();
        private Texture2D _blankTexture;

        internal AssetManager()
        {
        }

        public static AssetManager Instance { get; } = new AssetManager();

        /// <summary>
        /// Hands over the game whose services and graphics device the assets are loaded with.
        /// KapowGame calls it on Instance before its own Initialize runs.
        /// </summary>
        public void Initialize(Game game)
        {
            _game = game;
            _content = new ContentManager(game.Services, "");
            _textures.Clear();
            _fonts.Clear();
            _blankTexture = null;
        }

        /// <summary>
        /// Loads the texture at assetPath under name, unless name is already registered: then
        /// the call does nothing.
        /// </summary>
        public void AddTexture(string assetPath, string name)
        {
            if (!_textures.ContainsKey(name))
            {
                _textures.Add(name, _content.Load<Texture2D>(assetPath));
            }
        }

        /// <summary>
        /// Loads the font at assetPath under name, unless name is already registered.
        /// </summary>
        public void AddFont(string assetPath, string name)
        {
            if (!_fonts.ContainsKey(name))
            {
                _fonts.Add(name, _content.Load<SpriteFont>(assetPath));
            }
        }

        public Texture2D GetTexture(string name)
        {
            return _textures[name];
        }

        public SpriteFont GetFont(string name)
        {
            return _fonts[name];
        }

        /// <summary>
        /// A white 1x1 texture, made once.
        /// </summary>
        public Texture2D BlankTexture()
        {
            if (_blankTexture == null)
            {
                _blankTexture = new Texture2D(_game.GraphicsDevice, 1, 1);
                _blankTexture.SetData(new Color[] { Color.White });
            }
            return _blankTexture;
        }

        /// <summary>
        /// Forgets every texture name so the next level can bind names to other files. The
        /// textures are not disposed: cached levels still draw them.
        /// </summary>
        public void UnloadAllTextures()
        {
            _textures.Clear();
        }

        /// <summary>
        /// The font registered under name, or if there is none, any registered font; null when
        /// no font is registered.
        /// </summary>
        internal SpriteFont FindFont(string name)
        {
            SpriteFont font;
            if (name != null && _fonts.TryGetValue(name, out font))
            {
                return font;
            }
            foreach (SpriteFont anyFont in _fonts.Values)
            {
                return anyFont;
            }
            return null;
        }
    }
}
