/*
 * Plays a timed intro cutscene. Load registers the sheets, places the scripted characters and
 * seven speech bubbles in the camera's second-to-last layer, and starts the music paused. Reload
 * puts everything back at the same spots and restarts the timers. Each Update runs the fade-in and
 * then, unless a one-second speech pause is running, steps physics, characters and every timer,
 * and advances a chain of timers that shows the bubbles one at a time. The camera pans to the boss
 * area after 10 seconds of unpaused time. The level ends by setting GetMeOut after 14 such seconds
 * or when Jump is pressed, and Draw adds a fixed skip prompt.
 */
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics;

namespace Soldier.Levels
{
    class Intro : GameLevel
    {
        #region Animations

        //Old Man
        Animation _oldManWalk;
        Animation _oldManNod;
        Animation _oldManIdle;

        //Princess
        Animation _princessWalk;
        Animation _princessKiss;
        Animation _princessIdle;

        //Ninja
        Animation _ninjaCry;
        Animation _ninjaStandIdle;
        Animation _ninjaCelebrate;

        //Viking
        Animation _vikingTaunt;
        Animation _vikingCelebrate;

        //Soldier
        Animation _soldierStandIdle;
        Animation _soldierCelebrate;
        #endregion

        //Characters
        Soldier.IntroChar.Princess _princess;
        Soldier.IntroChar.OldGuy _oldguy;
        Soldier.IntroChar.SpectreIntro _boss;
        Soldier.IntroChar.FireBoss _fireBoss;
        Soldier.IntroChar.LightningBoss _lightningBoss;
        Soldier.IntroChar.PoisonBoss _poisonBoss;
        Soldier.IntroChar.Ninja _ninja;

        //Text
        Sprite _saveme, _stealyou, _laugh, _help, _getyou, _go, _destroy;
        Sprite _skip;

        //Timers
        Timer _moveSpot, _endIntro, _displaySpeech,
            _tsaveme, _tstealyou, _tlaugh, _thelp,
            _tgetyou, _tgo, _tdestroy;
        /// <summary>
        /// Durations are in the milliseconds that Update passes in. _moveSpot and _endIntro start
        /// here. _tstealyou, which opens the speech chain, is started only in Load and Reload. The
        /// 10 ms timers let their bubble follow on the first unpaused frame after the previous one.
        /// </summary>
        public Intro()
        {
            _moveSpot = new Timer("", 10000, false);
            _moveSpot.Start();

            _endIntro = new Timer("", 14000, false);
            _endIntro.Start();

            _drawHUD = false;
            _displaySpeech = new Timer("", 1000, false);
            _tstealyou = new Timer("", 10, false);
            _tsaveme = new Timer("", 10, false);
            _tlaugh = new Timer("", 10, false);
            _thelp = new Timer("", 8000, false);
            _tgetyou = new Timer("", 1000, false);
            _tgo = new Timer("", 1200, false);
            _tdestroy = new Timer("", 10, false);
        }

        /// <summary>
        /// Cuts every animation from one sheet of 150 by 125 frames. X is the column index times
        /// 150, and each row's Y is a multiple of 125; for example, the old man's walk is row 0,
        /// columns 0 to 6. None of the animations loop.
        /// </summary>
        protected void InitAnimations(string _filename)
        {
            #region Old Man

            //Walk
            _oldManWalk = new Animation();
            _oldManWalk.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _oldManWalk.addFrame(new Rectangle(0, 0, 150, 125));
            _oldManWalk.addFrame(new Rectangle(150, 0, 150, 125));
            _oldManWalk.addFrame(new Rectangle(300, 0, 150, 125));
            _oldManWalk.addFrame(new Rectangle(450, 0, 150, 125));
            _oldManWalk.addFrame(new Rectangle(600, 0, 150, 125));
            _oldManWalk.addFrame(new Rectangle(750, 0, 150, 125));
            _oldManWalk.addFrame(new Rectangle(900, 0, 150, 125));
            _oldManWalk.Speed = 400.0f;
            _oldManWalk.Loop = false;
            _oldManWalk.Center();

            //Nod release
            _oldManNod = new Animation();
            _oldManNod.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _oldManNod.addFrame(new Rectangle(0, 125, 150, 125));
            _oldManNod.addFrame(new Rectangle(150, 125, 150, 125));
            _oldManNod.addFrame(new Rectangle(300, 125, 150, 125));
            _oldManNod.addFrame(new Rectangle(450, 125, 150, 125));
            _oldManNod.addFrame(new Rectangle(600, 125, 150, 125));
            _oldManNod.addFrame(new Rectangle(750, 125, 150, 125));
            // Plays forward to column 5, then back through columns 4 and 3, so the nod swings back
            // toward its start.
            _oldManNod.addFrame(new Rectangle(600, 125, 150, 125));
            _oldManNod.addFrame(new Rectangle(450, 125, 150, 125));
            _oldManNod.Speed = 300.0f;
            _oldManNod.Loop = false;
            _oldManNod.Center();

            //Standing idle
            _oldManIdle = new Animation();
            _oldManIdle.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _oldManIdle.addFrame(new Rectangle(1050, 125, 150, 125));
            _oldManIdle.addFrame(new Rectangle(1200, 125, 150, 125));
            _oldManIdle.addFrame(new Rectangle(1350, 125, 150, 125));
            _oldManIdle.Speed = 300.0f;
            _oldManIdle.Loop = false;
            _oldManIdle.Center();

            #endregion

            #region Ninja

            //Ninja cry
            _ninjaCry = new Animation();
            _ninjaCry.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _ninjaCry.addFrame(new Rectangle(0, 625, 150, 125));
            _ninjaCry.addFrame(new Rectangle(150, 625, 150, 125));
            _ninjaCry.addFrame(new Rectangle(300, 625, 150, 125));
            _ninjaCry.addFrame(new Rectangle(450, 625, 150, 125));
            _ninjaCry.addFrame(new Rectangle(600, 625, 150, 125));
            _ninjaCry.addFrame(new Rectangle(750, 625, 150, 125));
            _ninjaCry.Speed = 300f;
            _ninjaCry.Loop = false;
            _ninjaCry.Center();

            //Ninja standing idle
            _ninjaStandIdle = new Animation();
            _ninjaStandIdle.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _ninjaStandIdle.addFrame(new Rectangle(1050, 625, 150, 125));
            _ninjaStandIdle.addFrame(new Rectangle(1200, 625, 150, 125));
            _ninjaStandIdle.addFrame(new Rectangle(1350, 625, 150, 125));
            _ninjaStandIdle.Speed = 300.0f;
            _ninjaStandIdle.Loop = false;
            _ninjaStandIdle.Center();

            //Ninja celebrate
            _ninjaCelebrate = new Animation();
            _ninjaCelebrate.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _ninjaCelebrate.addFrame(new Rectangle(0, 750, 150, 125));
            _ninjaCelebrate.addFrame(new Rectangle(150, 750, 150, 125));
            _ninjaCelebrate.addFrame(new Rectangle(300, 750, 150, 125));
            _ninjaCelebrate.addFrame(new Rectangle(450, 750, 150, 125));
            _ninjaCelebrate.addFrame(new Rectangle(600, 750, 150, 125));
            // Repeating column 5 three times holds that pose for three frame steps before the last
            // frame.
            for (int i = 0; i < 3; ++i)
            {
                _ninjaCelebrate.addFrame(new Rectangle(750, 750, 150, 125));
            }
            _ninjaCelebrate.addFrame(new Rectangle(900, 750, 150, 125));
            _ninjaCelebrate.Speed = 400.0f;
            _ninjaCelebrate.Loop = false;
            _ninjaCelebrate.Center();

            #endregion

            #region Viking

            //Viking taunt
            _vikingTaunt = new Animation();
            _vikingTaunt.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _vikingTaunt.addFrame(new Rectangle(0, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(150, 875, 150, 125));
            // Column 2 (X 300) is skipped, and the taunt ends on columns 3 and 1 again.
            _vikingTaunt.addFrame(new Rectangle(450, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(600, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(750, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(900, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(1050, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(450, 875, 150, 125));
            _vikingTaunt.addFrame(new Rectangle(150, 875, 150, 125));
            _vikingTaunt.Speed = 400.0f;
            _vikingTaunt.Loop = false;
            _vikingTaunt.Center();

            //Viking celebrate
            _vikingCelebrate = new Animation();
            _vikingCelebrate.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _vikingCelebrate.addFrame(new Rectangle(0, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(150, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(300, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(450, 1000, 150, 125));
            // Column 4 appears three times in a row to hold the pose, then the row plays back
            // through columns 2 and 1.
            _vikingCelebrate.addFrame(new Rectangle(600, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(600, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(600, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(300, 1000, 150, 125));
            _vikingCelebrate.addFrame(new Rectangle(150, 1000, 150, 125));
            _vikingCelebrate.Speed = 400.0f;
            _vikingCelebrate.Loop = false;
            _vikingCelebrate.Center();

            #endregion

            #region Soldier

            //Soldier standing idle
            _soldierStandIdle = new Animation();
            _soldierStandIdle.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _soldierStandIdle.addFrame(new Rectangle(0, 1125, 150, 125));
            _soldierStandIdle.addFrame(new Rectangle(150, 1125, 150, 125));
            _soldierStandIdle.addFrame(new Rectangle(300, 1125, 150, 125));
            _soldierStandIdle.Speed = 300.0f;
            _soldierStandIdle.Loop = false;
            _soldierStandIdle.Center();

            //Soldier celebrate
            _soldierCelebrate = new Animation();
            _soldierCelebrate.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _soldierCelebrate.addFrame(new Rectangle(600, 1125, 150, 125));
            _soldierCelebrate.addFrame(new Rectangle(750, 1125, 150, 125));
            _soldierCelebrate.addFrame(new Rectangle(900, 1125, 150, 125));
            _soldierCelebrate.addFrame(new Rectangle(1050, 1125, 150, 125));
            _soldierCelebrate.addFrame(new Rectangle(1200, 1125, 150, 125));
            _soldierCelebrate.Speed = 400.0f;
            _soldierCelebrate.Loop = false;
            _soldierCelebrate.Center();

            #endregion

        }

        /// <summary>
        /// Restores the state Load left. Characters go back to the same positions used there. The
        /// speech chain restarts from _tstealyou, with every later speech timer and the pause
        /// reset. The camera returns to (680, 200).
        /// </summary>
        public override void Reload()
        {
            base.Reload();

            _princess.Reset();
            _princess.Position = new Vector2(800, 435);
            _oldguy.Reset();
            _oldguy.Position = new Vector2(-100, 400);

            _boss.Reset();
            _boss.Position = new Vector2(500, 400);

            _fireBoss.Reset();
            _fireBoss.Position = new Vector2(2070, 460);

            _lightningBoss.Reset();
            _lightningBoss.Position = new Vector2(2870, 460);

            _poisonBoss.Reset();
            _poisonBoss.Position = new Vector2(2370, 460);

            _ninja.Reset();
            _ninja.Position = new Vector2(-100, 400);

            _tstealyou.Start();
            _moveSpot.Start();
            _endIntro.Start();

            _displaySpeech.Reset();
            _tsaveme.Reset();
            _tlaugh.Reset();
            _thelp.Reset();
            _tgetyou.Reset();
            _tgo.Reset();
            _tdestroy.Reset();

            gameCam.Follow(new Vector2(680, 200));

            // Restarts the fade from opacity 1, which Update lowers by 1 per second.
            _fadeIn.Start();
            _flashOpac = 1;
        }
        /// <summary>
        /// Textures are registered before the Init calls that name them. Every character and bubble
        /// goes into Layers[Count - 2], so the camera needs at least two layers.
        /// </summary>
        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);

            AssetManager.Instance.AddTexture("Content/Art/Bosses/ending_stuff", "end_stuff");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/spectre_boss", "spectre_sheet");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/fire_sheet", "fire_sheet");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/lightning_sheet", "lightning_sheet");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/poison_sheet", "poison_sheet");
            AssetManager.Instance.AddTexture("Content/Art/People/ninja_player", "ninja_player");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/speech_bubbles", "speech_bubbles");

            gameCam.Follow(new Vector2(680, 200));


            _princess = new Soldier.IntroChar.Princess(_physicsManager);
            _princess.Init("end_stuff");
            _princess.Position = new Vector2(800, 435);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_princess);

            _oldguy = new Soldier.IntroChar.OldGuy(_physicsManager);
            _oldguy.Init("end_stuff");
            _oldguy.Position = new Vector2(-100, 400);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_oldguy);

            _boss = new Soldier.IntroChar.SpectreIntro(_physicsManager);
            _boss.Init("spectre_sheet");
            _boss.Position = new Vector2(500, 400);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_boss);

            _fireBoss = new Soldier.IntroChar.FireBoss(_physicsManager);
            _fireBoss.Init("fire_sheet");
            _fireBoss.Position = new Vector2(2070, 460);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_fireBoss);

            _lightningBoss = new Soldier.IntroChar.LightningBoss(_physicsManager);
            _lightningBoss.Init("lightning_sheet");
            _lightningBoss.Position = new Vector2(2870, 460);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_lightningBoss);

            _poisonBoss = new Soldier.IntroChar.PoisonBoss(_physicsManager);
            _poisonBoss.Init("poison_sheet");
            _poisonBoss.Position = new Vector2(2370, 460);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_poisonBoss);

            _ninja = new Soldier.IntroChar.Ninja(_physicsManager);
            _ninja.Init("ninja_player");
            _ninja.Position = new Vector2(-100, 400);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_ninja);

            gameCam.IgnoreBounds = true;

            // Each bubble is a region of the single speech_bubbles sheet, given as X, Y, width and
            // height.
            _saveme = new Sprite("speech_bubbles", new Rectangle(7, 11, 177, 129));
            _stealyou = new Sprite("speech_bubbles", new Rectangle(377, 420, 340, 117));
            _laugh = new Sprite("speech_bubbles", new Rectangle(527, 9, 259, 118));
            _help = new Sprite("speech_bubbles", new Rectangle(188, 10, 167, 135));
            _getyou = new Sprite("speech_bubbles", new Rectangle(15, 138, 174, 133));
            _go = new Sprite("speech_bubbles", new Rectangle(534, 140, 257, 122));
            _destroy = new Sprite("speech_bubbles", new Rectangle(533, 273, 252, 118));
            _saveme.Center();
            _stealyou.Center();
            _laugh.Center();
            _help.Center();
            _getyou.Center();
            _go.Center();
            _destroy.Center();
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_saveme);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_stealyou);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_laugh);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_help);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_getyou);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_go);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_destroy);
            _tstealyou.Start();
            // Parking a bubble at (1000000, 1000000), far from any view, is how this class hides
            // it. The same value is reused throughout Update.
            _saveme.Position = Vector2.One * 1000000;
            _stealyou.Position = Vector2.One * 1000000;
            _laugh.Position = Vector2.One * 1000000;
            _help.Position = Vector2.One * 1000000;
            _getyou.Position = Vector2.One * 1000000;
            _go.Position = Vector2.One * 1000000;
            _destroy.Position = Vector2.One * 1000000;

            // The music is started and then paused at once. Update resumes it only when Game.MUSIC
            // is set.
            _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song_opening");
            _levelMusic.Pause();

            Kapow.AssetManager.Instance.AddTexture("Content/Art/Level Text/skip", "skip");
            _skip = new Sprite("skip");

        }

        public override void Update(GameTime gameTime)
        {
            // The fade runs outside the speech freeze, so it keeps fading during bubble pauses.
            _fadeIn.Update(gameTime.ElapsedGameTime.Milliseconds);
            if (_fadeIn.Running)
            {
                // Opacity falls by 1 a second whatever the frame time: a 16 ms frame removes
                // 0.016.
                _flashOpac -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                _fadeInSprite.Tint = new Color(255, 255, 255, _flashOpac);
            }

            // Checked every frame, so turning Game.MUSIC on during the intro starts the paused
            // track.
            if (Game.MUSIC && _levelMusic.IsPaused)
            {
                _levelMusic.Resume();
            }

            // This update lets the pause finish, and it runs even while everything below is
            // frozen.
            _displaySpeech.Update(gameTime.ElapsedGameTime.Milliseconds);
            // While the pause runs, physics, characters and all other timers are skipped,
            // including _moveSpot and _endIntro. Each of the seven bubble pauses therefore delays
            // the pan and the end by about a second, so the end falls near 14 + 7 = 21 seconds of
            // real time unless skipped.
            if (!_displaySpeech.Running)
            {
                _physicsManager.Update(gameTime.ElapsedGameTime.Milliseconds);
                // Audio bounds track the camera's view rectangle as it moves.
                Kapow.AudioManager.Instance.AudioBounds = new Rectangle((int)gameCam.Position.X, (int)gameCam.Position.Y, (int)gameCam.WindowWidth, (int)gameCam.WindowHeight);

                // Each character gets the frame's milliseconds and the shared projectile manager.
                _princess.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _oldguy.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);

                _boss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _fireBoss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _lightningBoss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _poisonBoss.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _ninja.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);

                _moveSpot.Update(gameTime.ElapsedGameTime.Milliseconds);
                _endIntro.Update(gameTime.ElapsedGameTime.Milliseconds);

                _displaySpeech.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tsaveme.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tstealyou.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tlaugh.Update(gameTime.ElapsedGameTime.Milliseconds);
                _thelp.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tgetyou.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tgo.Update(gameTime.ElapsedGameTime.Milliseconds);
                _tdestroy.Update(gameTime.ElapsedGameTime.Milliseconds);


                // Each branch resets its timer, starts the next one and starts the one-second
                // pause that freezes the scene while the new bubble shows. Normally only one link
                // of the chain is live at a time.
                if (_tstealyou.Expired)
                {
                    _tstealyou.Reset();
                    _tsaveme.Start();
                    _displaySpeech.Start();
                    // Offsets the bubble 20 right and 50 up from the boss. With the 340 by 117
                    // source and the boss at (500, 400), X = 500 - 170 + 20 = 350 and Y = 400 - 58
                    // - 50 = 292; the halves use integer division.
                    _stealyou.Position = new Vector2(_boss.Position.X - _stealyou.Source.Width / 2 + 20, _boss.Position.Y - _stealyou.Source.Height / 2 - 50);
                }
                else if (_tsaveme.Expired)
                {
                    _tsaveme.Reset();
                    _tlaugh.Start();
                    _displaySpeech.Start();
                    // Only this branch and the _tdestroy branch hide a bubble themselves. The
                    // saveme and laugh bubbles both stay up through the laugh pause until the else
                    // branch clears them.
                    _stealyou.Position = Vector2.One * 1000000;
                    _saveme.Position = new Vector2(_princess.Position.X - _saveme.Source.Width / 2 + 50, _princess.Position.Y - _saveme.Source.Height / 2 - 10);
                }
                else if (_tlaugh.Expired)
                {
                    _tlaugh.Reset();
                    // _thelp runs 8 seconds, during which the else branch keeps every bubble
                    // hidden before the old man's bubble appears.
                    _thelp.Start();
                    _displaySpeech.Start();
                    _laugh.Position = new Vector2(_boss.Position.X - _laugh.Source.Width / 2 + 20, _boss.Position.Y - _laugh.Source.Height / 2 - 50);
                }
                else if (_thelp.Expired)
                {
                    _thelp.Reset();
                    // _tgetyou leaves a one-second gap with no bubble before the ninja's line, and
                    // _tgo later leaves 1.2 seconds.
                    _tgetyou.Start();
                    _displaySpeech.Start();
                    _help.Position = new Vector2(_oldguy.Position.X - _help.Source.Width / 2 + 40, _oldguy.Position.Y - _help.Source.Height / 2 - 20);
                }
                else if (_tgetyou.Expired)
                {
                    _tgetyou.Reset();
                    _tgo.Start();
                    _displaySpeech.Start();
                    _getyou.Position = new Vector2(_ninja.Position.X - _getyou.Source.Width / 2 + 40, _ninja.Position.Y - _getyou.Source.Height / 2 - 20);
                }
                else if (_tgo.Expired)
                {
                    _tgo.Reset();
                    _tdestroy.Start();
                    _displaySpeech.Start();
                    _go.Position = new Vector2(_boss.Position.X - _go.Source.Width / 2 + 20, _boss.Position.Y - _go.Source.Height / 2 - 50);
                }
                else if (_tdestroy.Expired)
                {
                    // This is the last link, so nothing further is started. The go bubble is
                    // hidden because _tdestroy's 10 ms lets destroy follow it on the next unpaused
                    // frame. Once this pause ends, the else branch hides the final bubble for the
                    // rest of the intro.
                    _go.Position = Vector2.One * 1000000;
                    _tdestroy.Reset();
                    _displaySpeech.Start();
                    _destroy.Position = new Vector2(_boss.Position.X - _destroy.Source.Width / 2 + 20, _boss.Position.Y - _destroy.Source.Height / 2 - 50);
                }
                else
                {
                    _saveme.Position = Vector2.One * 1000000;
                    _stealyou.Position = Vector2.One * 1000000;
                    _laugh.Position = Vector2.One * 1000000;
                    _help.Position = Vector2.One * 1000000;
                    _getyou.Position = Vector2.One * 1000000;
                    _go.Position = Vector2.One * 1000000;
                    _destroy.Position = Vector2.One * 1000000;
                }
            }


            // Checked every frame, so once expired the camera target is set to (2500, 200) each
            // frame. That point lies within the span of the boss positions, 2070 to 2870.
            if (_moveSpot.Expired)
            {
                gameCam.Follow(new Vector2(2500, 200));
            }

            // Both exits stop the music immediately and dispose it before setting GetMeOut.
            if (_endIntro.Expired)
            {
                _levelMusic.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                _levelMusic.Dispose();
                GetMeOut = true;
            }
            // Jump acts as skip, and it works even during a speech pause because this check sits
            // outside the frozen block.
            if (Kapow.InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
            {
                _levelMusic.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                _levelMusic.Dispose();
                GetMeOut = true;
            }
        }
        /// <summary>
        /// The skip prompt is drawn in its own batch with no transform, so it stays at screen
        /// position (880, 600) regardless of the camera.
        /// </summary>
        public override void Draw(SpriteBatch _sb)
        {
            base.Draw(_sb);
            _sb.Begin();
            _skip.Draw(_sb, new Vector2(880, 600));
            _sb.End();
        }
    }
}
