/*
 * Runs the tutorial level: nine signs with on-screen prompts, a world that freezes while a sign's
 * message is open, player health held at 3, and an objective marker that follows the first living
 * enemy. Load builds the signs and a parallel list of prompt sprites. Update opens and closes
 * signs and picks the objective, Draw overlays the open message, and Reload restores every sign
 * and prompt. Load must run before Update or Reload, since _signSprites is only created there.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using Kapow.Editor;
using Kapow.Kapow2D;

using Soldier.Enemies;
using Soldier.Level_Objects;
using Kapow;

namespace Soldier.Levels
{
    class Tutorial : GameLevel
    {
        /// <summary>
        /// _signSprites is kept parallel to this list: the prompt for the sign at index i sits at
        /// index i and is found with IndexOf.
        /// </summary>
        List<TutSign> _signs;
        List<Sprite> _signSprites;
        bool _showing;
        Sprite _message;

        public Tutorial()
        {
            _signs = new List<TutSign>();
        }

        public override void Load(EditorLevelData tempData)
        {
            base.Load(tempData);

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/move_sign", "move_sign");
            _signs.Add(new TutSign(new Vector2(0.0f, 520.0f), new Sprite("move_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/medal_sign", "medal_sign");
            _signs.Add(new TutSign(new Vector2(1032.0f, 520.0f), new Sprite("medal_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/climb_sign", "climb_sign");
            _signs.Add(new TutSign(new Vector2(1555.0f, 520.0f), new Sprite("climb_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/patrol_sign", "patrol_sign");
            _signs.Add(new TutSign(new Vector2(1555.0f, 175.0f), new Sprite("patrol_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/ranged_sign", "ranged_sign");
            _signs.Add(new TutSign(new Vector2(2345.0f, -88f), new Sprite("ranged_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/drop_sign", "drop_sign");
            _signs.Add(new TutSign(new Vector2(3099.0f, 205f), new Sprite("drop_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/air_sign", "air_sign");
            _signs.Add(new TutSign(new Vector2(3099.0f, 505f), new Sprite("air_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/charge_sign", "charge_sign");
            _signs.Add(new TutSign(new Vector2(4730f, -106f), new Sprite("charge_sign")));

            AssetManager.Instance.AddTexture("Content/Art/Tutorial/compass_sign", "compass_sign");
            _signs.Add(new TutSign(new Vector2(5730f, 195f), new Sprite("compass_sign")));

            // Starting objective; Update overwrites it with the first living enemy's position
            // whenever one exists.
            _objectiveLoc = new Vector2(6482.0f, 485.0f);
            _showingMedal = false;
            
            AssetManager.Instance.AddTexture("Content/Art/Tutorial/info_prompt", "info_prompt");
            _signSprites = new List<Sprite>();

            foreach (TutSign ts in _signs)
            {
                Sprite prompt = new Sprite("info_prompt");
                prompt.Center();
                prompt.Position = ts.Position;

                // Prompts go into the second-to-last camera layer, so the camera needs at least
                // two layers.
                gameCam.Layers[gameCam.Layers.Count - 2].Add(prompt);
                _signSprites.Add(prompt);
            }

            // Moves the old man to one million on both axes, far outside the level, instead of
            // removing him.
            _oldMan.Position = Vector2.One * 1000000.0f;
        }

        public override void Update(GameTime gameTime)
        {
            _showingMedal = false;
            // Health is set back to 3 on every update, so damage taken in one frame is undone on
            // the next.
            PlayerOne.Health = 3;

            // Any count of zero or less wins the level, and the flag is set before the world
            // update runs.
            if (_enemyManager.EnemyCount <= 0)
            {
                _levelWin = true;
            }

            // While a message is open the base update is skipped, freezing the level, but the sign
            // loop below still runs so Use can close the message.
            if (!_showing)
            {
                base.Update(gameTime);
            }

            foreach (TutSign ts in _signs)
            {
                // Only one sign can open per pass: once _showing turns true, later signs in the
                // loop skip this check.
                if (!ts.Shown && !_showing)
                {
                    _showing = ts.ToggleDisplay(PlayerOne.Position);
                    if (_showing)
                    {
                        // Alpha 0 hides the read sign's prompt; Reload sets it back to opaque
                        // white.
                        _signSprites[_signs.IndexOf(ts)].Tint = new Color(0, 0, 0, 0);
                        _message = ts.Message;
                    }
                }
                if (ts.Shown)
                {
                    if (InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.PRESSED)
                    {
                        // ToggleDisplay's result becomes the new open state, so a false return
                        // closes the message and unfreezes the world.
                        _showing = ts.ToggleDisplay(PlayerOne.Position);
                    }
                }
            }

            // update objective here
            foreach (Enemy e in _enemyManager.Enemies)
            {
                // Takes the first enemy in list order with health above zero; if none is alive,
                // the marker stays where it was.
                if (e.Health > 0)
                {
                    _objectiveLoc = e.Position;
                    break;
                }
            }
            
            
        }

        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);

            if (_showing)
            {
                _sb.Begin();
                // Drawn in its own Begin/End after the level with no camera transform, so the
                // message sits at the fixed screen point (640, 360) above everything else.
                _message.Draw(_sb, new Vector2(640, 360));
                _sb.End();
            }
        }

        public override void Reload()
        {
            base.Reload();
            // A sign left open is closed too, or no sign could close it and the world would stay
            // frozen.
            _showing = false;
            foreach (TutSign ts in _signs)
            {
                ts.Shown = false;
                _signSprites[_signs.IndexOf(ts)].Tint = new Color(255, 255, 255, 255);
            }
        }
    }
}
