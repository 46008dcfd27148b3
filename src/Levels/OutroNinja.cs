/*
 * Plays the closing cutscene as a level. Load builds three characters, three speech bubbles and a
 * kiss-heart animation on the camera's second-to-last layer, and Update advances them with timers
 * until the scene sets GetMeOut. Three started timers choose camera targets, and a chain of three
 * timers shows the bubbles one after another. Each bubble freezes physics, characters and the
 * scene timers for one second via _displaySpeech. Music starts paused and resumes only while
 * Game.MUSIC is on, and Reload uses objects created in Load, so Load must run first.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soldier.Levels
{
    class OutroNinja : GameLevel
    {
        #region Vars

        IntroChar.PrincessEnd _princess;
        IntroChar.OldGuyOutroNinja _oldguy;
        IntroChar.NinjaEnd _ninja;

        /// <summary>
        /// Durations are in milliseconds and count only on frames not frozen by _displaySpeech.
        /// _twin, _thero and _tno form the bubble chain; the others schedule camera moves, the
        /// heart and the exit.
        /// </summary>
        Kapow.Timer _moveSpot;
        Kapow.Timer _endIntro;
        Kapow.Timer _twin;
        Kapow.Timer _thero;
        Kapow.Timer _tno;
        Kapow.Timer _displaySpeech;
        Kapow.Timer _showThanks;
        Kapow.Timer _showCredit;
        Kapow.Timer _showHeart;
        Kapow.Kapow2D.Sprite _win;
        Kapow.Kapow2D.Sprite _hero;
        Kapow.Kapow2D.Sprite _no;
        Kapow.Kapow2D.Animation _kissHeart;

        #endregion

        public OutroNinja()
        {
            _moveSpot = new Timer("", 100000f, false);
            _moveSpot.Start();

            _endIntro = new Timer("", 18000f, false);
            _endIntro.Start();

            _twin = new Timer("", 2000f, false);
            _thero = new Timer("", 1000f, false);
            _tno = new Timer("", 2000f, false);

            // Started timers begin counting at construction; _twin waits for Load, and _thero and
            // _tno wait for the chain.
            _showThanks = new Timer("", 14000f, false);
            _showThanks.Start();

            _showCredit = new Timer("", 8000f, false);
            _showCredit.Start();

            _displaySpeech = new Timer("", 1000f, false);
            _showHeart = new Timer("", 3800f, false);
            _showHeart.Start();

            _drawHUD = false;
        }

        public override void Reload()
        {
            base.Reload();

            // _twin is started while _thero and _tno are reset, so the bubble chain replays from
            // its first bubble.
            _moveSpot.Start();
            _endIntro.Start();
            _showThanks.Start();
            _showCredit.Start();
            _twin.Start();
            _thero.Reset();
            _tno.Reset();

            gameCam.Follow(new Vector2(2500, 200f));

            _princess.Reset();
            _oldguy.Reset();
            _ninja.Reset();

            _ninja.Position = new Vector2(2700, 60);
            _oldguy.Position = new Vector2(2280, 60);

            _fadeIn.Start();

            _flashOpac = 1f;

            // A new paused cue replaces the old one; Update resumes it when music is enabled.
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song_ending");

            // Kept off-screen until _showHeart places it beside the princess.
            _kissHeart.Position = Vector2.One * 10000;
            _levelMusic.Pause();
            _showHeart.Start();
        }

        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);

            AssetManager.Instance.AddTexture(@"Content/Art/Bosses/ending_stuff", "end_stuff");
            AssetManager.Instance.AddTexture(@"Content/Art/People/ninja_player", "ninja_player");
            AssetManager.Instance.AddTexture(@"Content/Art/Bosses/speech_bubbles", "speech_bubbles");
            AssetManager.Instance.AddTexture(@"Content/Art/Bosses/end_kiss", "end_kiss");

            gameCam.Follow(new Vector2(2500, 200f));

            _kissHeart = new Kapow.Kapow2D.Animation();
            _kissHeart.TheTexture = AssetManager.Instance.GetTexture("end_kiss");
            _kissHeart.addFrame(new Rectangle(0, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(150, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(300, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(450, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(600, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(750, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(900, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(1050, 0, 150, 125));
            _kissHeart.Speed = 1200f;
            _kissHeart.Loop = false;
            _kissHeart.Center();
            _kissHeart.Position = Vector2.One * 10000;

            // Create the characters
            _oldguy = new IntroChar.OldGuyOutroNinja(_physicsManager);
            _oldguy.Init("end_stuff");
            _oldguy.Position = new Vector2(2280, 60);
            // Count - 2 is the second-to-last layer, so the camera needs at least two layers.
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_oldguy);

            _princess = new IntroChar.PrincessEnd(_physicsManager);
            _princess.Init("end_stuff");
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_princess);

            _kissHeart.Position = Vector2.One * 10000;

            _ninja = new IntroChar.NinjaEnd(_physicsManager);
            _ninja.Init("ninja_player");
            _ninja.Position = new Vector2(2700, 60);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_ninja);

            gameCam.IgnoreBounds = true;

            _win = new Sprite("speech_bubbles", new Rectangle(185, 274, 171, 136));
            _hero = new Sprite("speech_bubbles", new Rectangle(185, 142, 174, 134));
            _no = new Sprite("speech_bubbles", new Rectangle(358, 145, 174, 129));

            _win.Center();
            _hero.Center();
            _no.Center();

            gameCam.Layers[gameCam.Layers.Count - 2].Add(_win);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_hero);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_no);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_kissHeart);

            _twin.Start();

            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song_ending");
            _levelMusic.Pause();

            _fadeIn.Start();
        }

        public override void Update(GameTime gameTime)
        {
            _fadeIn.Update(gameTime.ElapsedGameTime.Milliseconds);
            if (_fadeIn.Running)
            {
                // Opacity falls by 1 a second whatever the frame time: a 16 ms frame removes
                // 0.016.
                _flashOpac -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                _fadeInSprite.Tint = new Color(255f, 255f, 255f, _flashOpac);
            }

            // Checked every frame, so turning music on during the scene resumes it.
            if (Game.MUSIC && _levelMusic.IsPaused)
            {
                _levelMusic.Resume();
            }

            _displaySpeech.Update(gameTime.ElapsedGameTime.Milliseconds);
            // While a bubble's one-second _displaySpeech runs, this whole block is skipped,
            // pausing physics, characters and the timers updated inside it. Three bubbles
            // therefore push the 18 s exit back by about 3 s of play time.
            if (!_displaySpeech.Running)
            {
                _physicsManager.Update(gameTime.ElapsedGameTime.Milliseconds);
                AudioManager.Instance.AudioBounds = new Rectangle((int)gameCam.Position.X, (int)gameCam.Position.Y, (int)gameCam.WindowWidth, (int)gameCam.WindowHeight);

                _princess.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _oldguy.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _ninja.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);

                _moveSpot.Update(gameTime.ElapsedGameTime.Milliseconds);
                _endIntro.Update(gameTime.ElapsedGameTime.Milliseconds);
                _twin.Update(gameTime.ElapsedGameTime.Milliseconds);
                _thero.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tno.Update(gameTime.ElapsedGameTime.Milliseconds);
                _showCredit.Update(gameTime.ElapsedGameTime.Milliseconds);
                _showThanks.Update(gameTime.ElapsedGameTime.Milliseconds);
                _showHeart.Update(gameTime.ElapsedGameTime.Milliseconds);

                // Later timers take priority. At 10 s only _showCredit has expired, giving (2400,
                // 1300); from 14 s on, _showThanks wins with (3800, 1300).
                if (_showThanks.Expired)
                {
                    gameCam.Follow(new Vector2(3800f, 1300f));
                }
                else if (_showCredit.Expired)
                {
                    gameCam.Follow(new Vector2(2400f, 1300f));
                }
                else if (_moveSpot.Expired)
                {
                    gameCam.Follow(new Vector2(2500f, 200f));
                }

                if (_moveSpot.Expired)
                {
                    gameCam.Follow(new Vector2(2500f, 200f));
                }

                if (_endIntro.Expired)
                {
                    // The cue is stopped and disposed before GetMeOut is set, so the music ends
                    // with the scene.
                    _levelMusic.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    _levelMusic.Dispose();
                    GetMeOut = true;
                }

                if (_showHeart.Expired)
                {
                    _showHeart.Reset();
                    // The heart is placed 60 units left of the princess and rewound; being
                    // non-looping, it then plays its eight frames once.
                    _kissHeart.Position = new Vector2(_princess.Position.X - 60f, _princess.Position.Y);
                    _kissHeart.CurrentFrame = 0f;
                }

                // Only one step of the chain runs per frame. Each expiry resets its own timer,
                // starts the next timer and the one-second freeze, and moves a bubble into view.
                if (_twin.Expired)
                {
                    _twin.Reset();
                    _thero.Start();
                    _displaySpeech.Start();

                    // Placed relative to the speaker using integer halves. For the 171×136 win
                    // bubble, X = ninja.X − 85 + 80 = ninja.X − 5 and Y = ninja.Y − 68 − 10 =
                    // ninja.Y − 78.
                    _win.Position = new Vector2(_ninja.Position.X - _win.Source.Width / 2 + 80f, _ninja.Position.Y - _win.Source.Height / 2 - 10f);
                }
                else if (_thero.Expired)
                {
                    _thero.Reset();
                    _tno.Start();
                    _displaySpeech.Start();

                    _hero.Position = new Vector2(_princess.Position.X - _hero.Source.Width / 2 + 80f, _princess.Position.Y - _hero.Source.Height / 2 - 10f);
                }
                else if (_tno.Expired)
                {
                    _tno.Reset();
                    _displaySpeech.Start();

                    _no.Position = new Vector2(_ninja.Position.X - _no.Source.Width / 2 + 80f, _ninja.Position.Y - _no.Source.Height / 2 - 10f);
                }
                else
                {
                    // Reached on the first unfrozen frame after a bubble's second is up; it hides
                    // all bubbles by moving them far off-screen.
                    _win.Position = Vector2.One * 9999;
                    _no.Position = Vector2.One * 9999;
                    _hero.Position = Vector2.One * 9999;
                }
            }

            // Sits outside the frozen block, so the heart keeps animating during speech pauses.
            _kissHeart.Update(gameTime.ElapsedGameTime.Milliseconds);
        }
    }
}
