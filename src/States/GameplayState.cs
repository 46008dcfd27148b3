/*
 * Runs a play session as a state. Enter resets the flags and readies a paused music cue, During
 * picks, loads and runs a level, and Draw shows whichever of the loading screen, level
 * description, level or buy screen the flags call for. Levels are kept in the Game.LEVELS cache by
 * key, so a later visit calls Reload on the stored object instead of building and loading it
 * again. The choice of level goes in this order: an ending if Game.SHOWEND is set, then the intro
 * before the first kill_all, then the level named by Game.LEVELFILE. When a level raises GetMeOut,
 * During either queues the next load or returns StateAction.Pause.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Soldier.MenuThings;
using Kapow.Kapow2D;

namespace Soldier.States
{

    public class GamePlayState : State
    {        
        /// <summary>
        /// The level being run. It is null until the first load, and every load sets it to null
        /// before choosing.
        /// </summary>
        private GameLevel Level;
        LevelText theText;
        Sprite _prompt;
        Sprite _nagScreen;

        /// <summary>
        /// _started means the level is being updated and drawn; _loaded means Level holds the
        /// current choice. Clearing both, with _firstEntry false, makes the next During call load
        /// again.
        /// </summary>
        bool _started;
        bool _loaded;

        /// <summary>
        /// _firstEntry holds back the first During call after Enter, so that frame's Draw shows
        /// only the loading screen.
        /// </summary>
        bool _firstEntry = true;
        /// <summary>
        /// When false, _moveOn keeps a trial player on the buy screen after kill_all. It is set
        /// false only when a new kill_all level is built.
        /// </summary>
        bool _moveOn = true;
        /// <summary>
        /// Lets the buy music resume once per visit to the buy screen; the description phase sets
        /// it back to true.
        /// </summary>
        bool _firstBuyEntry = true;
        bool _showDesc;
        bool _showEnd;
        bool _wait;

        /// <summary>
        /// Kept across entries so that Enter can stop the previous cue.
        /// </summary>
        Microsoft.Xna.Framework.Audio.Cue _buyMusic;
        
        public override StateAction Enter(GameTime gameTime)
        {
            // Clears the menu skip flag and registers the prompt and buy-screen textures; the buy
            // screen is a full 1280 x 720 image.
            Game.SKIPMENU = false;
            AssetManager.Instance.AddTexture("Content/Art/Menu Art/begin_prompt", "prompt");
            AssetManager.Instance.AddTexture("Content/Art/Menu Art/buy_screen", "buy_screen");
            _prompt = new Sprite("prompt", new Rectangle(0, 0, 446, 68));
            _nagScreen = new Sprite("buy_screen", new Rectangle(0, 0, 1280, 720));

            // The flags return to the load path: During's next call only clears _firstEntry, and
            // the call after that loads.
            _loaded = false;
            _firstEntry = true;
            _started = false;
            // The cue is started and paused at once so the buy screen can later resume it without
            // loading it again. The last entry's cue is stopped first, so that cues do not pile up.
            if (_buyMusic != null)
            {
                _buyMusic.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
            }
            _buyMusic = AudioManager.Instance.PlaySound("Music Bank", "song_ending");
            _buyMusic.Pause();
            return StateAction.Pause;
        }

        public override StateAction During(GameTime gameTime)
        {
            _wait = false;
            // The first call after Enter skips all of this and only clears _firstEntry at the end,
            // so one frame is drawn with the loading screen before the blocking load below.
            if (!_firstEntry)
            {
                //if we need to load a new level, do so
                if (!_loaded && !_wait)
                {
                    AssetManager.Instance.AddTexture("Content/Art/Menu Art/controls_bg", "controls");
                    theText = new LevelText(Game.LEVELFILE);
                    Level = null;
                    // Endings come first. Game.CHAR picks the outro, and any value other than
                    // Ninja or Soldier gets the viking one. Each outro is built from the intro
                    // level data, cached under its own key, and started at once with no
                    // description. SHOWEND is cleared so that the next GetMeOut does not load the
                    // ending again.
                    if (Game.SHOWEND)
                    {
                        if (Game.CHAR == "Ninja")
                        {
                            // On a cache hit, Reload rewinds the stored outro instead of loading
                            // it again.
                            if (Game.LEVELS.ContainsKey("outro_ninja"))
                            {
                                Level = Game.LEVELS["outro_ninja"];
                                Level.Reload();
                            }
                            else
                            {
                                Level = new Soldier.Levels.OutroNinja();
                                Level.Load(AssetManager.Instance.LoadLevel("Content/Levels/intro"));
                                _showDesc = false;
                                _started = true;
                                Game.SHOWEND = false;
                                Game.LEVELS.Add("outro_ninja", Level);
                            }
                            _showDesc = false;
                            _started = true;
                            Game.SHOWEND = false;
                        }
                        else if (Game.CHAR == "Soldier")
                        {
                            if (Game.LEVELS.ContainsKey("outro_soldier"))
                            {
                                Level = Game.LEVELS["outro_soldier"];
                                Level.Reload();
                            }
                            else
                            {
                                Level = new Soldier.Levels.OutroSoldier();
                                Level.Load(AssetManager.Instance.LoadLevel("Content/Levels/intro"));
                                _showDesc = false;
                                _started = true;
                                Game.SHOWEND = false;
                                Game.LEVELS.Add("outro_soldier", Level);
                            }
                            _showDesc = false;
                            _started = true;
                            Game.SHOWEND = false;
                        }
                        else
                        {
                            if (Game.LEVELS.ContainsKey("outro_viking"))
                            {
                                Level = Game.LEVELS["outro_viking"];
                                Level.Reload();
                            }
                            else
                            {
                                Level = new Soldier.Levels.OutroViking();
                                Level.Load(AssetManager.Instance.LoadLevel("Content/Levels/intro"));
                                _showDesc = false;
                                _started = true;
                                Game.SHOWEND = false;
                                Game.LEVELS.Add("outro_viking", Level);
                            }
                            _showDesc = false;
                            _started = true;
                            Game.SHOWEND = false;
                        }
                    }
                    else if (!Game.SEENINTRO && Game.LEVELFILE == "kill_all")
                    {
                        // Before the intro has been seen, a kill_all request plays the intro
                        // instead. When the intro ends, the GetMeOut path sets SEENINTRO and
                        // reloads, and the same request then yields kill_all itself.
                        if (Game.LEVELS.ContainsKey("intro"))
                        {
                            Level = Game.LEVELS["intro"];
                            Level.Reload();
                            _showDesc = false;
                            _started = true;
                        }
                        else
                        {
                            Level = new Soldier.Levels.Intro();
                            Level.Load(AssetManager.Instance.LoadLevel("Content/Levels/intro"));
                            _showDesc = false;
                            _started = true;
                            Game.LEVELS.Add("intro", Level);
                        }
                    }
                    else
                    {
                        // The cache is keyed by level file name. For example, a second castle2
                        // visit reloads the stored TrapsLevel; only a miss builds a new one.
                        if (Game.LEVELS.ContainsKey(Game.LEVELFILE))
                        {
                            Level = Game.LEVELS[Game.LEVELFILE];
                            Level.Reload();
                        }
                        else
                        {
                            // File names map to level classes. castle1 and kill_all share
                            // KillAllLevel, and an unknown name falls back to a plain GameLevel.
                            if (Game.LEVELFILE == "steal_gold")
                            {

                                Level = new Soldier.Levels.GoldSteal();
                            }
                            else if (Game.LEVELFILE == "fires")
                            {
                                Level = new Soldier.Levels.Fires();
                            }
                            else if (Game.LEVELFILE == "poison_boss")
                            {
                                Level = new Soldier.Levels.PoisonBossLevel();
                            }
                            else if (Game.LEVELFILE == "lightning_boss")
                            {
                                Level = new Soldier.Levels.LightningBossLevel();
                            }
                            else if (Game.LEVELFILE == "fire_boss")
                            {
                                Level = new Soldier.Levels.FireBossLevel();
                            }
                            else if (Game.LEVELFILE == "spectre_boss")
                            {
                                Level = new Soldier.Levels.SpectreBossLevel();
                            }
                            else if (Game.LEVELFILE == "kill_all")
                            {
                                Level = new Soldier.Levels.KillAllLevel();
                            }
                            else if (Game.LEVELFILE == "mountain2")
                            {
                                Level = new Soldier.Levels.WellsLevel();
                            }
                            else if (Game.LEVELFILE == "prisoner_rescue")
                            {
                                Level = new Soldier.Levels.PrisonRescue();
                            }
                            else if (Game.LEVELFILE == "castle2")
                            {
                                Level = new Soldier.Levels.TrapsLevel();
                            }
                            else if (Game.LEVELFILE == "castle1")
                            {
                                Level = new Soldier.Levels.KillAllLevel();
                            }
                            else if (Game.LEVELFILE == "spooky2")
                            {
                                Level = new Soldier.Levels.FogEscape();
                            }
                            else if (Game.LEVELFILE == "tutorial")
                            {
                                Level = new Soldier.Levels.Tutorial();
                            }
                            else
                            {
                                Level = new GameLevel();
                            }
                            // A newly built kill_all level sets _moveOn to false, which arms the
                            // trial buy screen at its end; a cached kill_all leaves _moveOn as it
                            // is.
                            if (Game.LEVELFILE == "kill_all")
                            { 
                                _moveOn = false;
                            }
                            // The data comes from Content/Levels/ plus the key, for example
                            // Content/Levels/fires. The ContainsKey test above keeps Add from
                            // seeing the same key twice.
                            Level.Load(AssetManager.Instance.LoadLevel("Content/Levels/" + Game.LEVELFILE));
                            Game.LEVELS.Add(Game.LEVELFILE, Level);
                            
                        }
                        // Ordinary levels show their LevelText description before play.
                        _showDesc = true;
                    }
                    _loaded = true;
                    // A full collection runs once per load, not once per frame.
                    System.GC.Collect();
                    _loaded = true;
                }

                // A level asking for a hard restart clears the flags so the next call reloads it;
                // because it is cached, that means Reload on the same object. Meanwhile Draw shows
                // only the loading screen.
                if (_loaded == true && Level.BruteForceRestart)
                {
                    _loaded = false;
                    _started = false;
                    _wait = true;
                    _firstEntry = false;
                }
                // During the description, _started mirrors theText.Finished, so the level starts
                // on the frame the text reports done.
                if (_showDesc)
                {
                    _firstBuyEntry = true;
                    theText.Update(gameTime);                    
                    if (_showDesc)
                    {
                        _started = theText.Finished;
                        if (_started)
                        {
                            _showDesc = false;
                        }
                        else
                        {
                            _showDesc = true;
                        }
                    }
                }
                else if (_started)
                {
                    // Only a started level updates, and GetMeOut is read straight after that
                    // update.
                    Level.Update(gameTime);
                    // The trial buy screen shows only for kill_all with _moveOn false. The music
                    // resumes on its first frame. Block pauses the music and sets _moveOn, so the
                    // next frame takes the ordinary GetMeOut path below; Melee pauses it and opens
                    // the market.
                    if (Level.GetMeOut && Game.TRIAL && !_moveOn && Game.LEVELFILE == "kill_all")
                    {
                        if (_firstBuyEntry && _buyMusic.IsPaused)
                        {
                            _buyMusic.Resume();
                        }
                        _firstBuyEntry = false;
                        if (InputManager.Instance.CheckButtonState("Block", Game.PINDEX) == eKeyState.Pressed)
                        {
                            _buyMusic.Pause();
                            _moveOn = true;
                        }
                        else if (InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Pressed)
                        {
                            _buyMusic.Pause();
                            Game.ShowMarket();
                        }
                    }
                    else if (Level.GetMeOut)
                    {
                        // The finished level has asked for an ending, so clearing the flags makes
                        // the next call load the outro.
                        if (Game.SHOWEND)
                        {
                            _firstEntry = false;
                            _loaded = false;
                            _started = false;
                        }
                        else
                        {
                            _showEnd = false;
                            // If the intro has not been seen, a kill_all request means the intro
                            // just ended: it is marked seen and reloaded so that kill_all itself
                            // loads. Any other end of a level stops it and returns Pause.
                            if (!Game.SEENINTRO)
                            {
                                if (Game.LEVELFILE == "kill_all")
                                {
                                    Game.SEENINTRO = true;
                                    _firstEntry = false;
                                    _loaded = false;
                                    _started = false;
                                }
                                else
                                {
                                    _started = false;
                                    return StateAction.Pause;
                                }
                            }
                            else
                            {
                                _started = false;
                                return StateAction.Pause;
                            }
                        }
                    }
                    // RestartThis takes the same reload path as BruteForceRestart on the next
                    // call.
                    if (Level.RestartThis)
                    {
                        _loaded = false;
                        _started = false;
                        _wait = true;
                        _firstEntry = false;
                    }
                }
                // Jump skips the description once a level is loaded; before _loaded is set, it
                // does nothing.
                if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed && _loaded)
                {
                    _started = true;
                    _showDesc = false;
                }
            }
            // This is cleared on every call, which is what ends the first-frame hold.
            _firstEntry = false;
            return StateAction.Continue;
        }

        public override StateAction Exit(GameTime gameTime)
        {
            return StateAction.Pause;
        }

        /// <summary>
        /// The checks follow During's flags, and their order matters. The buy screen replaces
        /// everything, and the loading screen is drawn whenever the level is not both loaded and
        /// started. The description or the level is drawn over it only after the first frame.
        /// </summary>
        public override void Draw(SpriteBatch batch, Stage stage)
        {
            // This is the same condition as During's buy-screen branch, plus a null check, because
            // Level is null before the first load.
            if (Level != null && Game.TRIAL && Level.GetMeOut && !_moveOn && Game.LEVELFILE == "kill_all")
            {
                batch.Begin();
                _nagScreen.Draw(batch, Vector2.Zero);
                batch.End();
                return;
            }
            // While the description shows, _started is false, so the loading screen is drawn first
            // and the text lands on top of it.
            if (!_started || !_loaded)
            {
                batch.Begin();
                Game.LOADSCREEN.Draw(batch, Vector2.Zero);
                Game.LOADTEXT.Draw(batch, new Vector2(784, 576));
                batch.End();
            }
            if (!_firstEntry)
            {
                // A hard restart shows only the loading screen, whatever the other flags say.
                if (Level != null && Level.BruteForceRestart)
                {
                    batch.Begin();
                    Game.LOADSCREEN.Draw(batch, Vector2.Zero);
                    Game.LOADTEXT.Draw(batch, new Vector2(784, 576));
                    batch.End();
                    return;
                }
                if (_showDesc)
                {
                    theText.Draw(batch);
                }
                else
                {
                    if (_started && Level != null)
                    {
                        Level.Draw(batch);
                    }
                }
            }
        }
    }
}
