/*
 * Plays the viking ending as a timed scene. Load builds the PrincessEndViking, OldGuyOutroNinja
 * and VikingOutro actors and three speech-bubble sprites on one camera layer, and Reload puts them
 * back for a replay of the cached level. Update drives everything from millisecond timers: a chain
 * of bubble timers shows one line at a time, and while a line shows the scene freezes, because
 * physics, actors, camera timers and the end timer only advance when no speech is running. Camera
 * timers pan to two further spots, and after 16 s of scene time the song stops and GetMeOut is
 * raised.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Soldier.IntroChar;
using Kapow;
using Kapow.Kapow2D;
using Soldier.Projectiles;


namespace Soldier.Levels
{
    class OutroViking : GameLevel
    {
        PrincessEndViking _princess;
        OldGuyOutroNinja _oldguy;
        VikingOutro _viking;
        /// <summary>
        /// _moveSpot and _endIntro measure scene time: they are advanced only while no bubble is
        /// up, so each bubble pauses them.
        /// </summary>
        Timer _moveSpot;
        Timer _endIntro;
        Timer _displaySpeech;
        /// <summary>
        /// _showThanks (12 s) and _showCredit (6 s) choose the camera spot. Update tests the longer
        /// one first, so the later spot wins once both have expired.
        /// </summary>
        Timer _showThanks;
        Timer _showCredit;
        /// <summary>
        /// Speech bubbles. Each one is parked at (9999, 9999), far outside the scene, while its
        /// line is not showing.
        /// </summary>
        Sprite _gold;
        Sprite _no;
        Sprite _agh;
        /// <summary>
        /// _tgold, _tno and _tagh form a chain: each one, on expiring, puts up its bubble and
        /// starts the next. _tagh starts none, so exactly three lines play.
        /// </summary>
        Timer _tgold;
        Timer _tno;
        Timer _tagh;
        public OutroViking()
            : base()
        {
            _moveSpot = new Timer("", 100000, false);
            _moveSpot.Start();
            _endIntro = new Timer("", 16000, false);
            _endIntro.Start();
            _drawHUD = false;
            // Of the bubble timers, only _tgold starts here; _tno and _tagh wait for the chain to
            // start them, and _displaySpeech is started by each bubble.
            _tgold = new Timer("", 1000, false);
            _tno = new Timer("", 3000, false);
            _tagh = new Timer("", 3000, false);
            _displaySpeech = new Timer("", 1000, false);
            _showThanks = new Timer("", 12000, false);
            _showThanks.Start();
            _showCredit = new Timer("", 6000, false);
            _showCredit.Start();
            _tgold.Start();            
        }

        /// <summary>
        /// Rewinds the scene for a replay. The same timers the constructor starts are restarted,
        /// and the two later bubble timers are reset so the chain begins again from _tgold. The
        /// viking and old guy return to the positions Load gives them.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            _moveSpot.Start();
            _endIntro.Start();
            _showThanks.Start();
            _showCredit.Start();
            _tgold.Start();
            _tno.Reset();
            _tagh.Reset();
            gameCam.Follow(new Vector2(2500, 200));

            _princess.Reset();
            _oldguy.Reset();
            _viking.Reset();
            _viking.Position = new Vector2(2700, 60);
            _oldguy.Position = new Vector2(2280, 60);

            _fadeIn.Start();
            _flashOpac = 1;
            // A new cue is fetched and paused at once. Update resumes it only when Game.MUSIC is
            // set, so with music off the song never plays.
            _levelMusic = Kapow.AudioManager.Instance.PlaySound("Music Bank", "song_ending");
            _levelMusic.Pause();
        }

        /// <summary>
        /// Builds the cast after base.Load. Each actor gets _physicsManager, is initialised from a
        /// registered texture key, and is added to the layer at Count - 2, the second to last one.
        /// </summary>
        public override void Load(Kapow.Editor.EditorLevelData tempData)
        {
            base.Load(tempData);
            AssetManager.Instance.AddTexture("Content/Art/Bosses/ending_stuff", "end_stuff");
            AssetManager.Instance.AddTexture("Content/Art/People/viking_player", "viking_player");
            AssetManager.Instance.AddTexture("Content/Art/Bosses/speech_bubbles", "speech_bubbles");            
            gameCam.Follow(new Vector2(2500, 200));
            _oldguy = new OldGuyOutroNinja(_physicsManager);
            _oldguy.Init("end_stuff");
            _oldguy.Position = new Vector2(2280, 60);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_oldguy);
            _princess = new PrincessEndViking(_physicsManager);
            _princess.Init("end_stuff");
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_princess);
            _viking = new VikingOutro(_physicsManager);
            _viking.Init("viking_player");
            _viking.Position = new Vector2(2700, 60);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_viking);
            gameCam.IgnoreBounds = true;
            // The source rectangles cut the three bubbles from the speech_bubbles sheet; their
            // Width and Height feed the bubble placement in Update.
            _gold = new Sprite("speech_bubbles", new Rectangle(359, 276, 171, 138));
            _no = new Sprite("speech_bubbles", new Rectangle(205, 416, 174, 142));
            _agh = new Sprite("speech_bubbles", new Rectangle(4, 413, 202, 121));
            _gold.Center();
            _no.Center();
            _agh.Center();
            // The bubbles share the actors' layer. The first Update has no expired bubble timer,
            // so its else branch parks them straight away.
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_gold);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_no);
            gameCam.Layers[gameCam.Layers.Count - 2].Add(_agh);
            _levelMusic = Kapow.AudioManager.Instance.PlaySound("Music Bank", "song_ending");
            _levelMusic.Pause();
            _fadeIn.Start();
            _flashOpac = 1;
        }

        public override void Update(GameTime gameTime)
        {
            // The fade timer advances every frame, even during a speech pause.
            _fadeIn.Update(gameTime.ElapsedGameTime.Milliseconds);
            if (_fadeIn.Running)
            {
                // Opacity falls by 1 a second whatever the frame time: a 16 ms frame removes
                // 0.016.
                _flashOpac -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                _fadeInSprite.Tint = new Color(255, 255, 255, _flashOpac);
            }

            // Checked every frame, so a paused cue starts as soon as Game.MUSIC is on.
            if (Game.MUSIC && _levelMusic.IsPaused)
            {
                _levelMusic.Resume();
            }

            // A running _displaySpeech freezes the scene for its 1000 ms: physics, actors and
            // every timer inside this block stand still, while the bubble timers below keep
            // counting.
            if (!_displaySpeech.Running)
            {
                _physicsManager.Update(gameTime.ElapsedGameTime.Milliseconds);
                // Audio bounds follow the camera window. For example, a camera at (2000, 0) with a
                // 1280 x 720 window gives the rectangle (2000, 0, 1280, 720).
                AudioManager.Instance.AudioBounds = new Rectangle((int)gameCam.Position.X, (int)gameCam.Position.Y, (int)gameCam.WindowWidth, (int)gameCam.WindowHeight);

                _princess.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _oldguy.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                _viking.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);

                _moveSpot.Update(gameTime.ElapsedGameTime.Milliseconds);
                _endIntro.Update(gameTime.ElapsedGameTime.Milliseconds);
                if (_moveSpot.Expired)
                {
                    gameCam.Follow(new Vector2(2500, 200));
                }
                // At 16 s of scene time the song is stopped at once and disposed. Reload fetches a
                // fresh cue, so a replay plays a new one.
                if (_endIntro.Expired)
                {
                    _levelMusic.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    _levelMusic.Dispose();
                    GetMeOut = true;
                }

                // Only one bubble branch runs per frame. Each branch resets its own timer so it is
                // not taken again, and starts _displaySpeech, which skips this whole block until
                // it ends, so the bubble stays put for 1000 ms. On the frame after, no bubble
                // timer has expired yet, and the else branch parks all three bubbles.
                if (_tgold.Expired)
                {
                    _tgold.Reset();
                    _tno.Start();
                    _displaySpeech.Start();
                    // Placement centres the bubble on the speaker, then offsets it. With the
                    // viking at (2700, 60), the 171 x 138 gold bubble (integer halves 85 and 69)
                    // lands at 2700 - 85 + 80 = 2695 and 60 - 69 - 10 = -19.
                    _gold.Position = new Vector2(_viking.Position.X - _gold.Source.Width / 2 + 80, _viking.Position.Y - _gold.Source.Height / 2 - 10);
                }
                else if (_tno.Expired)
                {
                    _tno.Reset();
                    _tagh.Start();
                    _displaySpeech.Start();                    
                    // The same rule, applied to the old guy. At (2280, 60), the 174 x 142 bubble
                    // goes to 2280 - 87 + 80 = 2273 and 60 - 71 - 10 = -21.
                    _no.Position = new Vector2(_oldguy.Position.X - _no.Source.Width / 2 + 80, _oldguy.Position.Y - _no.Source.Height / 2 -10);
                }
                else if (_tagh.Expired)
                {
                    _tagh.Reset();
                    _displaySpeech.Start();                    
                    // The offset is smaller here. A viking at (2700, 60) puts the 202 x 121 bubble
                    // at 2700 - 101 + 20 = 2619 and 60 - 60 = 0.
                    _agh.Position = new Vector2(_viking.Position.X - _agh.Source.Width / 2 + 20, _viking.Position.Y - _agh.Source.Height / 2);
                }
                else
                {
                    // Between lines, all three bubbles are moved far away rather than taken off
                    // the layer.
                    _gold.Position = Vector2.One * 9999;
                    _no.Position = Vector2.One * 9999;
                    _agh.Position = Vector2.One * 9999;
                }

                _showCredit.Update(gameTime.ElapsedGameTime.Milliseconds);
                _showThanks.Update(gameTime.ElapsedGameTime.Milliseconds);

                // The longest timer is tested first: from 12 s the thanks spot, from 6 s the
                // credit spot, otherwise the start spot once _moveSpot expires. All three count
                // scene time, so each speech pause pushes the pans back by 1000 ms.
                if (_showThanks.Expired)
                {
                    gameCam.Follow(new Vector2(3800, 1300));
                }
                else if (_showCredit.Expired)
                {
                    gameCam.Follow(new Vector2(2400, 1300));
                }
                else if (_moveSpot.Expired)
                {
                    gameCam.Follow(new Vector2(2500, 200));
                }                
            }

            // These four timers advance on every frame, inside or outside a speech pause. That is
            // what lets _displaySpeech run out and the chain go on.
            _tagh.Update(gameTime.ElapsedGameTime.Milliseconds);
            _tgold.Update(gameTime.ElapsedGameTime.Milliseconds);
            _tno.Update(gameTime.ElapsedGameTime.Milliseconds);
            _displaySpeech.Update(gameTime.ElapsedGameTime.Milliseconds);
        }
    }
}
