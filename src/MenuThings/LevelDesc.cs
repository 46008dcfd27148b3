/*
 * Plays a pre-level briefing read from an XML file: a title bar grows, the level title slides in,
 * then each dialogue entry shows its speaker's portrait sliding in beside a speech bubble of
 * wrapped text. Timers drive every phase; Draw starts the first ones on its first call, and Update
 * advances them and moves to the next entry when Next is pressed. Finished turns true once every
 * entry has been shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Soldier.MenuThings;

namespace Soldier.MenuThings
{
    class LevelDesc
    {

        /// <summary>
        /// _dList holds the parsed entries and _writeList their text cut into lines; _currentBit
        /// indexes both and ends one past the last entry.
        /// </summary>
        List<Dialogue> _dList;
        /// <summary>
        /// Portraits keyed by speaker name; each Character value in the XML must be one of these
        /// three keys, or Draw throws KeyNotFoundException on that entry.
        /// </summary>
        Dictionary<string, Sprite> _chars;
        List<List<string>> _writeList;
        int _currentBit;
        Timer _swooshAway, _swooshIn, _startExpansion, _missionTitleSwooshIn;
        Sprite _speechBubble;
        DrawableSquare _levelTitleBG;
        Sprite _levelBG;
        string _levelTitle = "Gold Digger";

        public bool Finished
        {
            get
            {
                return _currentBit >= _dList.Count;
            }
        }

        public LevelDesc(string file)
        {
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFont", "HUDFont");
            AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontL", "HUDFontL");

            AssetManager.Instance.AddTexture("Content/Art/People/avatars", "avatars");
            _chars = new Dictionary<string, Sprite>();
            _chars.Add("Player", new Sprite("avatars", new Rectangle(0, 0, 400, 620)));
            _chars.Add("Lady", new Sprite("avatars", new Rectangle(400, 0, 340, 620)));
            _chars.Add("OldGuy", new Sprite("avatars", new Rectangle(810, 0, 450, 620)));

            AssetManager.Instance.AddTexture("Content/Art/Mission Screen/speech", "speech");
            _speechBubble = new Sprite("speech");
            AssetManager.Instance.AddFont("Content/Art/Fonts/ninja_font2", "ninja_font");

            _levelTitleBG = new DrawableSquare(Vector2.Zero, new Vector2(1280, 1));
            _levelTitleBG.Tint = Color.Black;
            _swooshAway = new Timer("", 250, false);
            _swooshIn = new Timer("", 250, false);
            _startExpansion = new Timer("", 1000, false);
            _missionTitleSwooshIn = new Timer("", 200, false);

            // Add buttons
            InputManager.Instance.AssignGamePadButton("Next", Buttons.A, Game.PINDEX);

            // The file must contain Dialogue elements with Character and Message children, plus
            // Title and Background elements; ElementAt(0) throws if either of the latter is
            // missing. The Background text serves as both the texture path under Level Art and its
            // asset key.
            XDocument doc = XDocument.Load(file);            
            _dList = new List<Dialogue>();
            _dList = doc.Descendants("Dialogue").Select(d => new Dialogue
            {
                Character = d.Element("Character").Value,
                Message = d.Element("Message").Value
            }).ToList();

            _levelTitle = doc.Descendants("Title").ElementAt(0).Value;
            AssetManager.Instance.AddTexture("Content/Art/Level Art/" + doc.Descendants("Background").ElementAt(0).Value, doc.Descendants("Background").ElementAt(0).Value);
            _levelBG = new Sprite(doc.Descendants("Background").ElementAt(0).Value);

            _writeList = new List<List<string>>();
            // Each message is cut into 39-character lines with no regard for word breaks: a
            // 90-character message becomes lines of 39, 39 and 12. The loop consumes Message, so
            // afterwards the text exists only in _writeList.
            for(int i = 0; i < _dList.Count; i++)
            {
                List<string> tempList = new List<string>();
                while(_dList[i].Message.Length > 0)
                {
                    if( _dList[i].Message.Length >= 39)
                    {
                        tempList.Add(_dList[i].Message.Substring(0, 39));
                        _dList[i].Message = _dList[i].Message.Substring(39, _dList[i].Message.Length - 39);
                    }
                    else
                    {
                        tempList.Add(_dList[i].Message.Substring(0, _dList[i].Message.Length));
                        _dList[i].Message = "";
                    }
                }
                _writeList.Add(tempList);
            }

        }

        public void Update(GameTime gt)
        {
            // The intro timers always advance, but the dialogue timers advance only after the
            // intro, so the _swooshIn started by the first Draw holds at zero elapsed time until
            // then.
            _startExpansion.Update((float)gt.ElapsedGameTime.TotalMilliseconds);
            _missionTitleSwooshIn.Update((float)gt.ElapsedGameTime.TotalMilliseconds);

            if(!_startExpansion.Running && !_missionTitleSwooshIn.Running)
            {
                _swooshAway.Update((float)gt.ElapsedGameTime.TotalMilliseconds);
                _swooshIn.Update((float)gt.ElapsedGameTime.TotalMilliseconds);

                // A press is ignored while a portrait is still sliding in or out.
                if(!_swooshAway.Running && !_swooshIn.Running && InputManager.Instance.CheckButtonState("Next", Game.PINDEX) == eKeyState.Pressed )
                {
                    _swooshAway.Start();
                }

                // When the exit slide ends, the next entry's portrait starts sliding in; after the
                // last entry _currentBit equals the count and Finished reads true.
                if(_swooshAway.Expired)
                {
                    _swooshAway.Reset();
                    _swooshIn.Start();
                    _currentBit++;
                }
            }
            else if (_startExpansion.Running)
            {
                // The title bar grows during the intro: after 1000 ms the scale is (1000 / 15) * 2
                // ≈ 133 pixels tall. It keeps that height once the timer is reset.
                _levelTitleBG.Scale = new Vector2(1, (_startExpansion.ElapsedTime / 15) * 2);
            }

            if(_startExpansion.Expired)
            {
                _startExpansion.Reset();
                _missionTitleSwooshIn.Start();
            }


        }

        /// <summary>
        /// Lets the first Draw call start the intro and the first portrait's slide-in.
        /// </summary>
        private bool _first = true;

        // Draw
        public void Draw(SpriteBatch sb)
        {
            if(_first)
            {
                _startExpansion.Start();
                _swooshIn.Start();
                _first = false;
            }

            sb.Begin();

            _levelBG.Draw(sb, Vector2.Zero);
            _levelTitleBG.Draw(sb, new Vector2(640, 60));
            if(_missionTitleSwooshIn.Running)
            {
                // The title moves right at 2 px per ms, from 0 to 400 over the 200 ms timer,
                // ending where the static title is drawn.
                sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), _levelTitle, new Vector2(_missionTitleSwooshIn.ElapsedTime * 2, 100), Color.White);
            }

            if (!_startExpansion.Running && !_missionTitleSwooshIn.Running && _currentBit < _dList.Count)
            {
                sb.DrawString(AssetManager.Instance.GetFont("HUDFontL"), _levelTitle, new Vector2(400, 100), Color.White);

                if(_swooshIn.Running)
                {
                    // Portraits slide at 2 px per ms: the entrance runs from x 1280 to 780 over
                    // 250 ms and the exit from 780 back to 1280, so both meet the resting position
                    // of 780.
                    _chars[_dList[_currentBit].Character].Draw(sb, new Vector2(1280 - (_swooshIn.ElapsedTime * 2), 110));
                }
                else if(_swooshAway.Running)
                {
                    _chars[_dList[_currentBit].Character].Draw(sb, new Vector2(780 + (_swooshAway.ElapsedTime * 2), 110));
                }
                else
                {
                    _chars[_dList[_currentBit].Character].Draw(sb, new Vector2(780, 110));

                    _speechBubble.Draw(sb, new Vector2(174, 252));
                    for (int i = 0; i < _writeList[_currentBit].Count; i++)
                    {
                        // Lines are trimmed of spaces left at the edges by the fixed-width cut and
                        // spaced 30 px apart from y 300.
                        sb.DrawString(AssetManager.Instance.GetFont("HUDFont"), _writeList[_currentBit][i].Trim(), new Vector2(220, 300 + 30 * i), Color.Black);
                    }
                }
            }
 

            sb.End();
        }

    }

}
