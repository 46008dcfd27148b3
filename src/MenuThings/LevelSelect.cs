/*
 * Runs the world-map level picker over 13 level slots, held in four parallel arrays indexed by
 * level: flag positions, level keys, display names and name offsets. Update moves CurrentLevel
 * with tapped left/right input, gated by Game.LEVEL_COMPLETE. It publishes the level to
 * Game.CURRENT_LEVEL and LevelName, and sets Ready when Select is tapped on a playable level. Draw
 * paints the map, a flag per level coloured by completion, a marker under the current flag and the
 * current name on a scroll.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using Soldier;

namespace Soldier.MenuThings
{
    class LevelSelect{
        private Sprite _background;
        private Sprite _redFlag;
        private Sprite _greenFlag;
        private Sprite _player;
        private Sprite _scroll;

        /// <summary>
        /// Screen positions of each level's flag in play order; from index 7 on the X values
        /// shrink, so the path runs back leftward across the map.
        /// </summary>
        private Vector2[] _flagLocs;

        /// <summary>
        /// Index into all the per-level arrays; Update keeps it within 0 to 12, or 0 to 1 in trial
        /// mode.
        /// </summary>
        public int CurrentLevel;
        private int _maxLevel;
        public string LevelName = "";
        /// <summary>
        /// Level keys, exposed through LevelName, and the names drawn on the scroll; both share the
        /// flag indices.
        /// </summary>
        private String[] levels = new String[13];
        private String[] levelnames = new String[13];
        /// <summary>
        /// Pixels added to the X of each drawn name; all are 0 as set below.
        /// </summary>
        private int[] textOffset = new int[13];

        /// <summary>
        /// Set once Select is tapped on a playable level; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool Ready;
        public LevelSelect()
        {
            Kapow.AssetManager.Instance.AddFont("Content/Art/Fonts/HUDFontMis", "HUDFontMis");
            Kapow.AssetManager.Instance.AddTexture("Content/Art/Mission Screen/world_map", "world_map");
            _background = new Sprite("world_map");
            _greenFlag = new Sprite("world_map", new Rectangle(48, 720, 49, 69) );
            _redFlag = new Sprite("world_map", new Rectangle(0, 720, 48, 69));
            _player = new Sprite("world_map", new Rectangle(0, 789, 69, 54));
            _scroll = new Sprite("world_map", new Rectangle(761, 720, 434, 111) );
            _scroll.Center();
            this._flagLocs = new Vector2[13];
            this._flagLocs[0] = new Vector2(100, 540);
            this._flagLocs[1] = new Vector2(175, 590);
            this._flagLocs[2] = new Vector2(347, 477);
            this._flagLocs[3] = new Vector2(583, 567);
            this._flagLocs[4] = new Vector2(901, 550);
            this._flagLocs[5] = new Vector2(1050, 453);
            this._flagLocs[6] = new Vector2(1150, 339);
            this._flagLocs[7] = new Vector2(1175, 233);
            this._flagLocs[8] = new Vector2(943, 226);
            this._flagLocs[9] = new Vector2(784, 317);
            this._flagLocs[10] = new Vector2(647, 243);
            this._flagLocs[11] = new Vector2(466, 309);
            this._flagLocs[12] = new Vector2(263, 213);

            this.levels[0] = "tutorial";
            this.levels[1] = "kill_all";
            this.levels[2] = "mountain2";
            this.levels[3] = "lightning_boss";
            this.levels[4] = "fires";
            this.levels[5] = "prisoner_rescue";
            this.levels[6] = "fire_boss";
            this.levels[7] = "steal_gold";
            this.levels[8] = "spooky2";
            this.levels[9] = "poison_boss";
            this.levels[10] = "castle2";
            this.levels[11] = "castle1";
            this.levels[12] = "spectre_boss";

            this.levelnames[0] = "TUTORIAL";
            this.levelnames[1] = "KNOCK OUT";
            this.levelnames[2] = "SMELLY WELLS";
            this.levelnames[3] = "RAJINO BATTLE";
            this.levelnames[4] = "SUPPLY SABOTAGE";
            this.levelnames[5] = "RESCUE RUN";
            this.levelnames[6] = "TENGIKI BATTLE";
            this.levelnames[7] = "GHASTLY GOLD";
            this.levelnames[8] = "ETHEREAL ESCAPE";
            this.levelnames[9] = "FUMI BATTLE";
            this.levelnames[10] = "DEATH TRAP";
            this.levelnames[11] = "BREAK IN";
            this.levelnames[12] = "FINAL SHOWDOWN";

            this.textOffset[0] = 0;
            this.textOffset[1] = 0;
            this.textOffset[2] = 0;
            this.textOffset[3] = 0;
            this.textOffset[4] = 0;
            this.textOffset[5] = 0;
            this.textOffset[6] = 0;
            this.textOffset[7] = 0;
            this.textOffset[8] = 0;
            this.textOffset[9] = 0;
            this.textOffset[10] = 0;
            this.textOffset[11] = 0;
            this.textOffset[12] = 0;
        }

        public void Update(float gt)
        {
            // These two are written before this frame's input is read, so a move made in this call
            // reaches Game.CURRENT_LEVEL and LevelName on the next Update.
            Game.CURRENT_LEVEL = this.CurrentLevel;
            this.LevelName = levels[CurrentLevel];
            if (Game.TRIAL)
            {
                // In trial mode Right only steps from level 0 to 1, and only once level 0 is
                // complete.
                if (InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Tapped || InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Tapped)
                {
                    if (CurrentLevel < 1 && Game.LEVEL_COMPLETE[CurrentLevel])
                    {
                        this.CurrentLevel++;
                    }
                }
                else if ((InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Tapped || InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Tapped) && CurrentLevel > 0 && (Game.LEVEL_COMPLETE[CurrentLevel] || Game.LEVEL_COMPLETE[CurrentLevel-1]))
                {
                        // Left steps back when the current or previous level is complete;
                        // CurrentLevel > 0 is tested first so CurrentLevel - 1 never reads index
                        // -1.
                        this.CurrentLevel--;
                    
                }
            }
            else
            {
                // Levels 0 to 6 lie on the part of the path heading right, so Right moves forward
                // and Left back; from 7 on the path heads left and the keys swap.
                if (this.CurrentLevel < 7)
                {
                    if (InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Tapped || InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Tapped)
                    {
                        // Moving forward needs the current level complete; the < 12 test stops at
                        // the last slot.
                        if (CurrentLevel < 12 && Game.LEVEL_COMPLETE[CurrentLevel])
                        {
                            this.CurrentLevel++;
                        }
                    }
                    else if ((InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Tapped || InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Tapped) && CurrentLevel > 0 && (Game.LEVEL_COMPLETE[CurrentLevel] || Game.LEVEL_COMPLETE[CurrentLevel - 1]))
                    {
                        
                            this.CurrentLevel--;
                        
                    }
                }
                else
                {
                    if (InputManager.Instance.CheckButtonState("Left", Game.PINDEX) == eKeyState.Tapped || InputManager.Instance.CheckButtonState("DLeft", Game.PINDEX) == eKeyState.Tapped)
                    {
                        if (CurrentLevel < 12 && Game.LEVEL_COMPLETE[CurrentLevel])
                        {
                            this.CurrentLevel++;
                        }
                    }
                    else if (InputManager.Instance.CheckButtonState("Right", Game.PINDEX) == eKeyState.Tapped || InputManager.Instance.CheckButtonState("DRight", Game.PINDEX) == eKeyState.Tapped)
                    {
                        // Same back-step rule as in the other branches, bound to Right here.
                        if (CurrentLevel > 0 && (Game.LEVEL_COMPLETE[CurrentLevel] || Game.LEVEL_COMPLETE[CurrentLevel - 1]))
                        {
                                this.CurrentLevel--;
                            
                        }
                    }
                }
            }

            // Clamps trial play to levels 0 and 1, whatever the keys did.
            if (Game.TRIAL && CurrentLevel > 1)
                CurrentLevel = 1;

            if (InputManager.Instance.CheckButtonState("Select", Game.PINDEX) == eKeyState.Tapped)
            {
                // A level is playable if it is complete, is level 0, or follows a complete level;
                // for example level 4 can be picked once level 3 is done.
                if (Game.LEVEL_COMPLETE[CurrentLevel] || CurrentLevel == 0 || (CurrentLevel > 0 && Game.LEVEL_COMPLETE[CurrentLevel-1]))
                {
                    Ready = true;
                }
            }
        }
        public void Draw(SpriteBatch sb)
        {
            this._background.Draw(sb, Vector2.Zero);
            // Green flag for each complete level, red otherwise, reading Game.LEVEL_COMPLETE at
            // indices 0 to 12.
            for (int x = 0; x < 13; x++)
            {
                if (Game.LEVEL_COMPLETE[x])
                {
                    this._greenFlag.Draw(sb, this._flagLocs[x]);
                }
                else
                {
                    this._redFlag.Draw(sb, this._flagLocs[x]);
                }
            }
            // The marker sits 25 pixels below the current level's flag.
            this._player.Draw(sb, new Vector2(this._flagLocs[this.CurrentLevel].X, this._flagLocs[this.CurrentLevel].Y + 25));
            this._scroll.Draw(sb, new Vector2(640, 68));
            // Centres the name near X 640 at a fixed 22 pixels per character; Length / 2 is
            // integer division, so TUTORIAL (8 letters) and KNOCK OUT (9) both start at 640 - 88 =
            // 552, plus the level's textOffset.
            sb.DrawString(AssetManager.Instance.GetFont("HUDFontMis"), levelnames[CurrentLevel], new Vector2(640 - (levelnames[CurrentLevel].Length / 2 * 22) + textOffset[CurrentLevel], 50), Color.Black);
        }
    }
}
