/*
 * Plays a timed closing scene. Load builds the princess, old man and soldier figures, two speech
 * bubbles and a kiss-heart animation. Update then drives the scene from one-shot timers: the
 * camera jumps between fixed points as the 6, 10 and 12 second timers expire, and bubbles appear
 * over the soldier and then the princess, each pausing the scene for a second. At 16 seconds the
 * music stops and GetMeOut is raised. Reload puts characters, timers, camera, heart and music back
 * to their starting state so the scene can replay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Kapow;
using Kapow.Kapow2D;

using Soldier.IntroChar;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Drawable = Kapow.Drawable;

namespace Soldier.Levels
{
    class OutroSoldier : GameLevel
    {
        PrincessEnd _princess;                      // intro princess
        OldGuyOutroSoldier _oldguy;                    // evil geologist
        SoldierOutro _soldier;

        Timer _moveSpot;
        Timer _endIntro;                            // the dual end times
        Timer _showThanks;
        Timer _showCredit;
        /// <summary>
        /// One-second freeze. While it runs, Update skips physics, the characters and every scene
        /// timer, which also stretches the real length of the whole scene.
        /// </summary>
        Timer _displaySpeech;
        /// <summary>
        /// Fires 1 s after Load or Reload starts it. It shows the soldier bubble and starts _thero.
        /// </summary>
        Timer _twin;
        /// <summary>
        /// Fires 4 s of unfrozen time after the soldier bubble and shows the princess bubble.
        /// </summary>
        Timer _thero;
        /// <summary>
        /// After 3.8 s the heart animation is moved onto the princess and rewound.
        /// </summary>
        Timer _showHeart;

        Sprite _win;

        Sprite _hero;

        Animation _kissHeart;
        public OutroSoldier()
        {

            // These five timers count from construction; Load then adds _twin. The other two wait
            // to be started from Update.
            _moveSpot = new Timer("", 10000, false);
            _moveSpot.Start();

            _showThanks = new Timer("", 12000, false);
            _showThanks.Start();

            _showCredit = new Timer("", 6000, false);
            _showCredit.Start();

            _endIntro = new Timer("", 16000, false);
            _endIntro.Start();

            _drawHUD = false;

            _displaySpeech = new Timer("", 1000, false);
            _twin = new Timer("", 1000, false);
            _thero = new Timer("", 4000, false);
            _showHeart = new Timer("", 3800, false);
            _showHeart.Start();
        }
        // reload. lots to reload. IT'S A BIG LEVEL.
        public override void Reload()
        {
            base.Reload();
            // Restarts every timer Load relies on. _thero is only reset because _twin's expiry
            // starts it.
            _moveSpot.Start();
            _showThanks.Start();
            _showCredit.Start();
            _endIntro.Start();
            _twin.Start();
            _thero.Reset();
            gameCam.Follow(new Vector2(2500, 200));
            _princess.Reset();

            _oldguy.Reset();
            _soldier.Reset();

            _soldier.Position = new Vector2(2700, 50);
            _oldguy.Position = new Vector2(2280, 50);

            _fadeIn.Start();
            _flashOpac = 1;

            // The music starts paused, and Update resumes it only when Game.MUSIC is set.
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song_ending");
            _levelMusic.Pause();

            // Parks the heart far off-screen until _showHeart expires again.
            _kissHeart.Position = Vector2.One * 10000;
            _showHeart.Start();
        }

        // Load.
        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);

            // The textures must be registered before the GetTexture and Init calls below look them
            // up by key.
            AssetManager.Instance.AddTexture("Content/Art/Bosses/ending_stuff", "end_stuff");
            AssetManager.Instance.AddTexture("Content/Art/People/soldier_player", "soldier_player");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/speech_bubbles", "speech_bubbles");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/end_kiss", "end_kiss");

            gameCam.Follow(new Vector2(2500, 200));

            // kissy animation
            _kissHeart = new Animation();

            _kissHeart.TheTexture = AssetManager.Instance.GetTexture("end_kiss");
            // Eight 150x125 frames along the top row of the sheet, played once at speed 1200.
            _kissHeart.addFrame(new Rectangle(0, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(150, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(300, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(450, 0, 150, 125));

            _kissHeart.addFrame(new Rectangle(600, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(750, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(900, 0, 150, 125));
            _kissHeart.addFrame(new Rectangle(1050, 0, 150, 125));

            _kissHeart.Speed = 1200;
            _kissHeart.Loop = false;
            _kissHeart.Center();
            _kissHeart.Position = Vector2.One * 10000;

            _oldguy = new OldGuyOutroSoldier(_physicsManager);
            _oldguy.Init("end_stuff");
            _oldguy.Position = new Vector2(2280 , 50);
            // All figures, bubbles and the heart go on the camera's second-to-last layer.
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_oldguy);

            _soldier = new SoldierOutro(_physicsManager);
            _soldier.Init("soldier_player");
            _soldier.Position = new Vector2(2700, 50);
            gameCam.Layers[gameCam.Layers.Count-2].Add(_soldier);

            _princess = new PrincessEnd(_physicsManager);
            _princess.Init("end_stuff");
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_princess);

            _win = new Sprite("speech_bubbles", new Rectangle(7, 275, 179, 136));
            _win.Center();
            _hero = new Sprite("speech_bubbles", new Rectangle(185, 142, 174, 134));
            _hero.Center();

            gameCam.Layers[gameCam.Layers.Count - 2].Add(_win);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_hero);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_kissHeart);

            gameCam.IgnoreBounds = true;
            _twin.Start();


            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song_ending");
            _levelMusic.Pause();

            _fadeIn.Start();
            _flashOpac = 1;
        }
        // one of many updates. 
        public override void Update(GameTime gameTime)
        {
            _fadeIn.Update(gameTime.ElapsedGameTime.Milliseconds);
            if (_fadeIn.Running)
            {
                // Opacity falls by 1 a second whatever the frame time: a 16 ms frame removes
                // 0.016.
                _flashOpac -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                _fadeInSprite.Tint = new Color(255, 255, 255, _flashOpac);
            }
            if (Game.MUSIC && _levelMusic.IsPaused)
            {
                _levelMusic.Resume();
            }

            _displaySpeech.Update(gameTime.ElapsedGameTime.Milliseconds);

            // The speech freeze covers everything below, but not the fade-in, the music check or
            // the heart animation.
            if (!_displaySpeech.Running)
            {
                _physicsManager.Update(gameTime.ElapsedGameTime.Milliseconds);

                AudioManager.Instance.AudioBounds = new Rectangle((int)gameCam.Position.X, (int)gameCam.Position.Y, (int)gameCam.WindowWidth, (int)gameCam.WindowHeight);

                _princess.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _oldguy.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _soldier.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);

                _moveSpot.Update(gameTime.ElapsedGameTime.Milliseconds);
                _endIntro.Update(gameTime.ElapsedGameTime.Milliseconds);
                _showCredit.Update(gameTime.ElapsedGameTime.Milliseconds);
                _showThanks.Update(gameTime.ElapsedGameTime.Milliseconds);

                _twin.Update(gameTime.ElapsedGameTime.Milliseconds);
                _thero.Update(gameTime.ElapsedGameTime.Milliseconds);

                _showHeart.Update(gameTime.ElapsedGameTime.Milliseconds);

                // Checked latest-first so the furthest stage wins. With every timer counting
                // together, the camera is at the start point until 6 s, at (2400,1300) until 10 s,
                // back at the start until 12 s, then at (3800,1300).
                if (_showThanks.Expired)
                {
                    gameCam.Follow(new Vector2(3800, 1300));
                }
                else if (_moveSpot.Expired)
                {
                    gameCam.Follow(new Vector2(2500, 200));
                }
                else if (_showCredit.Expired)
                {
                    gameCam.Follow(new Vector2(2400, 1300));
                }

                if (_showHeart.Expired)
                {
                    _showHeart.Reset();
                    _kissHeart.Position = new Vector2(_princess.Position.X - 60, _princess.Position.Y);
                    _kissHeart.CurrentFrame = 0;
                }

                // The bubble is placed on the frame the timer fires, and _displaySpeech then
                // freezes this block. The bubble therefore stays up for exactly the one-second
                // freeze. With the 179x136 source it sits at soldier X - 89 + 80 = X - 9 and Y -
                // 68 - 10 = Y - 78.
                if (_twin.Expired)
                {
                    _twin.Reset();
                    _thero.Start();
                    _displaySpeech.Start();
                    _win.Position = new Vector2(_soldier.Position.X - (_win.Source.Width / 2) + 80,
                        _soldier.Position.Y - (_win.Source.Height / 2) - 10);
                }

                else if (_thero.Expired)
                {
                    _thero.Reset();
                    _displaySpeech.Start();
                    // Same placement for the 174x134 princess bubble: X - 87 + 80 = X - 7 and Y -
                    // 67 - 10 = Y - 77.
                    _hero.Position = new Vector2(_princess.Position.X - (_hero.Source.Width / 2) + 80,
                        _princess.Position.Y - (_hero.Source.Height / 2) - 10);
                }

                else
                {
                    // This runs on the first unfrozen frame after a bubble was placed, so it hides
                    // both bubbles off-screen.
                    _win.Position = Vector2.One * 9999;
                    _hero.Position = Vector2.One * 9999;
                }

                // The music is stopped and disposed before GetMeOut so the level leaves no sound
                // running.
                if (_endIntro.Expired)
                {
                    _levelMusic.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    _levelMusic.Dispose();
                    GetMeOut = true;
                }
            }

            // The heart is updated outside the freeze, so it keeps animating while a bubble is up.
            _kissHeart.Update(gameTime.ElapsedGameTime.Milliseconds);
        }
    }
}
