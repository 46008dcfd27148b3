/*
 * Shows a level's intro card: the constructor reads the level's XML for its title and background
 * name and loads the matching art. Draw starts a one-second expansion of a black title bar on its
 * first call. Once that timer stops, Draw adds the title, a portrait, the level's text image and a
 * skip prompt. Update grows the bar from the elapsed time and sets Finished when the Next button
 * is held.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using System.Xml.Linq;

namespace Soldier.MenuThings
{
    class LevelText
    {
        Timer _startExpansion;
        Timer _missionTitleSwooshIn;
        Sprite _oldGuy;
        Sprite _text;
        Sprite _skip;
        DrawableSquare _levelTitleBG;
        Sprite _levelBG;
        /// <summary>
        /// Lets the first Draw start the expansion timer, so time spent before the card is first
        /// drawn doesn't use it up.
        /// </summary>
        bool _first = true;

        /// <summary>
        /// Set once and never cleared here; the caller decides when to move on.
        /// </summary>
        public bool Finished;

        string _levelTitle = "Gold Digger";

        public LevelText(string file)
        {
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontL", "HUDFontL");
            AssetManager.Instance.AddTexture("Content/Art/Menu Art/New/char_select", "char_select");
            _oldGuy = new Sprite("char_select", new Rectangle(1158, 21, 408, 563));

            // A 1280x1 bar whose vertical scale Update sets, giving it its height.
            _levelTitleBG = new DrawableSquare(Vector2.Zero, new Vector2(1280, 1));
            _levelTitleBG.Tint = Color.Black;

            _startExpansion = new Timer("", 1000, false);
            _missionTitleSwooshIn = new Timer("", 200, false);

            InputManager.Instance.AssignGamePadButton("Next", Buttons.A, Game.PINDEX);

            // The file name picks both the XML and the text texture. The first Title and
            // Background elements are read, and ElementAt(0) throws if either element is missing.
            XDocument doc = XDocument.Load("Content/Levels/" + file + ".xml");
            _levelTitle = doc.Descendants("Title").ElementAt(0).Value;

            // Get the background from the file and load background asset.
            AssetManager.Instance.AddTexture("Content/Art/Level Art/" + doc.Descendants("Background").ElementAt(0).Value,
                    doc.Descendants("Background").ElementAt(0).Value);

            _levelBG = new Sprite(doc.Descendants("Background").ElementAt(0).Value);

            AssetManager.Instance.AddTexture("Content/Art//Level Text/" + file, file);

            _text = new Sprite(file);

            AssetManager.Instance.AddTexture("Content/Art/Level Text/skip", "skip");

            _skip = new Sprite("skip");
        }
        public void Update(GameTime gt)
        {
            _startExpansion.Update(gt.ElapsedGameTime.Milliseconds);
            _missionTitleSwooshIn.Update(gt.ElapsedGameTime.Milliseconds);

            // This tests the held state, not a fresh press, so the card finishes on any frame the
            // button is down.
            if (InputManager.Instance.CheckButtonState("Next", Game.PINDEX) == eKeyState.Down)
            {
                Finished = true;
            }
            // The height grows with elapsed time, ending near 130 at the timer's 1000 ms.
            _levelTitleBG.Scale = new Vector2(1, _startExpansion.ElapsedTime / 15 * 2);
        }
        public void Draw(SpriteBatch sb)
        {
            if (_first)
            {
                // Started before the check below so the very first frame shows only the growing
                // bar, not the finished card.
                _startExpansion.Start();
                _first = false;
            }
            sb.Begin();
            _levelBG.Draw(sb, Vector2.Zero);
            _levelTitleBG.Draw(sb, new Vector2(640, 30));
            if (_missionTitleSwooshIn.Running)
            {

                sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), _levelTitle, new Vector2(_missionTitleSwooshIn.ElapsedTime * 2, 70), Color.White);

            }
            // The full card appears only after the expansion stops.
            if (!_startExpansion.Running && !_missionTitleSwooshIn.Running)
            {
                sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), _levelTitle, new Vector2(400, 70), Color.White);

                _oldGuy.Draw(sb, new Vector2(850, 200));
                _text.Draw(sb, new Vector2(100, 170));

                _skip.Draw(sb, new Vector2(880, 600));
            }
            sb.End();
        }
    }
}
