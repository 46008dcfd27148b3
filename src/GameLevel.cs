/*
 * Runs one playable level, from its editor data to the screens shown when it ends. Load builds
 * merged collision surfaces and static physics bodies from tile sprites, places traps and enemies
 * on those surfaces, appends a shadow layer and a player layer to the camera, and prepares HUD,
 * effect and medal-scroll sprites. Update works as a state machine across medal display, normal
 * play, level win, game over and pause. It trades one-shot flags and medal arrays with the static
 * Game class and raises GetMeOut or RestartThis for the code that owns the level. Reload resets
 * flags and characters for a replay without reading the level data again, and Draw renders the HUD
 * and overlays on top of the base level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kapow;
using Kapow.Editor;
using Kapow.Kapow2D;
using Kapow.GameDebugTools;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Soldier.Enemies;
using Soldier.Holdables;
using Soldier.Traps;

namespace Soldier
{
    /// <summary>
    /// Subclasses can override LoadEntities, LoadCollision, LoadEnemies and Reload. Load calls the
    /// first three in a fixed order, so an override must still fill the lists and camera layers
    /// that later steps read.
    /// </summary>
    public class GameLevel : Level
    {
        //Base
            //Properties
                protected int _enemyCount = 0;
            //Sprites
                protected Sprite
                    _heartFull, _heartEmpty, _knife, _shuriken,
                    _gameOverScreen, _pauseScreen, _levelWinScreen,
                    _exitArrow, _energyMeterBG, _energyMeter, _compass;
            //Characters
                protected
                    Player PlayerOne, NinjaPlayer, SoldierPlayer, VikingPlayer;
            //Booleans              
                protected bool _paused = false;
                /// <summary>
                /// While _showingMedal is true, Update does nothing but wait for Jump, and Draw
                /// shows the medal scroll over the HUD.
                /// </summary>
                protected bool _gameOver = false, _levelWin = false,
                    _showingMedal = false;
            //Timers
                private Timer _gameOverTimer, _levelWinTimer;
            //Handles setting up the level
                public bool GetMeOut = false, RestartThis = false, BruteForceRestart = false;
             //Lists
                protected List<HealthPickup> _healths;
                /// <summary>
                /// Filled by LoadEntities with rectangles whose top-left corner is derived from
                /// each kill-zone entity's centre and size.
                /// </summary>
                protected List<Rectangle> _killZones;
                /// <summary>
                /// Created empty on each Load; Update walks it to decide which holdable the player
                /// stands near.
                /// </summary>
                protected List<Holdable> _holdables;
             //Audio
                protected Cue _levelMusic;
             //Random number generation
                protected Random _ranGen;
            //Physics and Positioning
                protected List<Rectangle> _surfaces;
                /// <summary>
                /// A copy of the camera bounds made larger by 1500 in width and 1000 in height. A
                /// player outside it has health set to 0, and it is also passed to holdables and
                /// the enemy manager.
                /// </summary>
                protected Rectangle LevelBounds;
                //Traps
                    protected List<Spikes> Spikes;
                    /// <summary>
                    /// Each trap list is rebuilt on Load and filled by LoadEntities. Update checks
                    /// the player against each trap's DamageArea with a point 15 below the player
                    /// position.
                    /// </summary>
                    protected List<SwingAxe> SwingAxes;
                    /// <summary>
                    /// Bear traps are the only hazard whose Reset is called by Reload.
                    /// </summary>
                    protected List<BearTrap> BearTraps;
                    /// <summary>
                    /// Each switch is tied to the Spikes entry whose Name equals its TargetName, in
                    /// both Load and Reload.
                    /// </summary>
                    protected List<SpikeSwitch> SpikeSwitches;
                        /// <summary>
                        /// One shared pickup prompt. Update hides it at the start of each normal
                        /// frame and shows it again over the old man or a usable switch.
                        /// </summary>
                        protected Sprite _prompt;
            //Last number of enemies - for healing
                private int _lastEnemyCount;
                /// <summary>
                /// The largest Bottom of any ground surface found by LoadCollision. It starts at 0,
                /// so levels whose surfaces all lie above y = 0 leave it at 0. The player's
                /// DropLimit is set 50 above it.
                /// </summary>
                private int lowestCol;
            //Animations and Sprites
                //Effects
                    protected Animation
                        _hitEffect, _blockEffect, _oldMan, _deathBreath;


        //Fade in variables
            protected Timer _fadeIn;
            /// <summary>
            /// A full-screen white overlay. Its alpha follows _flashOpac while the _fadeIn timer
            /// runs.
            /// </summary>
            protected Sprite _fadeInSprite;
            private Vector2 _playerStartPos;


        //New Stuffs
            #region Properties
                //Level Manager
                    protected EnemyManager _enemyManager;
                    /// <summary>
                    /// Initialized with the camera and physics manager in Load. Updated each play
                    /// frame, and its Bounds follow the camera.
                    /// </summary>
                    protected ProjectilesManager _projectileManager;
                //Shadow Stuffs
                    private int _playerLayer;
                    /// <summary>
                    /// Points at the current character's DropShadow, which _doShadows moves and
                    /// scales each frame.
                    /// </summary>
                    private Sprite _playerShadow;
                //Player Start
                     private Vector2 _playerStartLoc;
                //Medal stuffs
                    protected Sprite
                                _scrollBG, _medalName, _medalDesc, _medalUnlock,
                                _headerTextStart, _headerTextEnd, _medalImg, _gotAlready;
                //Level state
                    protected bool _firstRun = true;
                    /// <summary>
                    /// Set to the player's start position in Load; the compass arrow turns toward
                    /// this point.
                    /// </summary>
                    protected Vector2 _objectiveLoc = Vector2.Zero;
                    protected bool _drawHUD = true;
                    /// <summary>
                    /// While true, the level-win screen skips the medal scroll. Reload sets it to
                    /// true, and claiming a medal in Update sets it to true again.
                    /// </summary>
                    protected bool medalLocked = true;
                    /// <summary>
                    /// Alpha of the fade overlay, from 1 down; Reload puts it back to 1.
                    /// </summary>
                    protected float _flashOpac = 1f;
            #endregion


        #region General Functions

        /// <summary>
        /// Runs once per level object. It creates the physics world with a positive-Y gravity of
        /// 2000 and the enemy and projectile managers that Load and Reload reset later. The music
        /// cue is started and then paused at once, so Update can resume it when play begins.
        /// </summary>
        public GameLevel() //Sets up the level
        {
            
                Game.NOVARIATION = false;
            //Sets up the basics
                _physicsManager = new PhysicsManager();
                // Positive Y is down in screen coordinates, so this gravity pulls bodies toward
                // the bottom of the level.
                _physicsManager.SetGravity(new Vector2(0, 2000));
                // The cue is kept for the life of the level; the many Pause and Resume calls in
                // Update all act on this one instance.
                _levelMusic = AudioManager.Instance.PlaySound("Music Bank", "song1");
                _levelMusic.Pause();
            //Custom ones
                _enemyManager = new EnemyManager();
                _projectileManager = new ProjectilesManager();
            
        }

        /// <summary>
        /// Loads and formats the level
        /// </summary>
        /// <param name="tempData">The level data</param>
        /// 
            

        public override void Load(EditorLevelData tempData)
        {
            


            //Sets up the basics
            AssetManager.Instance.UnloadAllTextures();
                // base.Load runs before any line below, because everything after it works with
                // gameCam and the entities list.
                base.Load(tempData);
                BruteForceRestart = false;
                // Hides whatever layer is last right after base.Load. The shadow and player layers
                // are appended later, so this flag does not reach them.
                gameCam.Layers[gameCam.Layers.Count - 1].DrawLayer = false;
                //Set up the randomizer
                    _ranGen = new Random();

                //Starts the level
                    _fadeIn = new Timer("fade in", 2500, false);
                    // The fade runs only when the intro has been seen or this is not level 1, and
                    // never while Game.SHOWEND is set. Otherwise the timer is never started, and
                    // Draw never shows the overlay.
                    if (Game.SEENINTRO || Game.CURRENT_LEVEL != 1)
                    {
                        if (!Game.SHOWEND)
                        {
                            _fadeIn.Start();
                        }
                    }
                    // A blank texture with a 1280 by 720 source rectangle. Draw places it at the
                    // origin of a separate batch.
                    _fadeInSprite = new Sprite();
                    _fadeInSprite.TheTexture = AssetManager.Instance.BlankTexture();
                    _fadeInSprite.Source = new Rectangle(0, 0, 1280, 720);

            //Load and reset the spawning machine
                _enemyManager.Reset();
                _projectileManager.Reset();
                //Loads the basic projectile manager texutres
                    AssetManager.Instance.AddTexture("Content/Art/Objects/projectiles", "projectile");
            //HUD
                AssetManager.Instance.AddTexture("Content/Art/Menu Art/game_over", "game_over");
                AssetManager.Instance.AddTexture("Content/Art/Menu Art/level_complete", "level_complete");
                AssetManager.Instance.AddTexture("Content/Art/Menu Art/pause_screen", "pause");
                AssetManager.Instance.AddTexture("Content/Art/Objects/arrow", "arrow");
                AssetManager.Instance.AddTexture("Content/Art/Objects/energy_bar", "energy_bar");
            //Player shadow
                AssetManager.Instance.AddTexture("Content/Art/People/drop_shadow", "dropshadow");

                AssetManager.Instance.AddTexture("Content/Art/Particle Effects/particle", "particle");
                AssetManager.Instance.AddTexture("Content/Art/Particle Effects/death_breath", "death_breath");

                AssetManager.Instance.AddTexture("Content/Art/Bosses/ending_stuff", "end_stuff");



                #region Medal Medal Load Stuffs
                    // Medal assets load only for levels above 0. The Game medal arrays are indexed
                    // by CURRENT_LEVEL - 1, so level 1 reads entry 0.
                    if (Game.CURRENT_LEVEL > 0)
                    {
                        AssetManager.Instance.AddTexture("Content/Art/Mission Medal New/scroll_continue", "scroll_continue");
                        AssetManager.Instance.AddTexture("Content/Art/Mission Medal New/scroll_headers", "scroll_headers");
                        AssetManager.Instance.AddTexture("Content/Art/Mission Medal New/scroll_medals", "scroll_medals");
                        AssetManager.Instance.AddTexture("Content/Art/Mission Medal New/scroll_text", "scroll_text");


                        _scrollBG = new Sprite("scroll_continue");
                        _scrollBG.Center();
                        // The name, description and unlock text are regions of one scroll_text
                        // texture, picked from the per-level rectangles in Game's arrays.
                        _medalName = new Sprite("scroll_text", Game.MEDALHEADERS[Game.CURRENT_LEVEL - 1]);
                        _medalName.Center();
                        _medalDesc = new Sprite("scroll_text", Game.MEDALTEXT[Game.CURRENT_LEVEL - 1]);
                        _medalDesc.Center();
                        _medalUnlock = new Sprite("scroll_text", Game.MEDALTITLES[Game.CURRENT_LEVEL - 1]);
                        _medalUnlock.Center();

                        // Start and end headers are two regions of the same header texture, placed
                        // side by side.
                        _headerTextStart = new Sprite("scroll_headers", new Rectangle(0, 0, 250, 103));
                        _headerTextStart.Center();

                        _headerTextEnd = new Sprite("scroll_headers", new Rectangle(251, 0, 313, 103));
                        _headerTextEnd.Center();

                        //Loads in an image based on level details
                        if (Game.CURRENT_LEVEL > 6)
                        {
                            // Medal images sit in 160-pixel cells. Levels 1 to 6 use the top row
                            // and levels 7 and up use the second row. Level 3 gives x 320, y 0,
                            // and level 8 gives x 160, y 160.
                            _medalImg = new Sprite("scroll_medals", new Rectangle(160 * (Game.CURRENT_LEVEL - 7),
                                            160, 160, 160));
                        }
                        else
                        {
                            _medalImg = new Sprite("scroll_medals", new Rectangle(160 * (Game.CURRENT_LEVEL - 1),
                                            0, 160, 160));
                        }
                        _medalImg.Center();

                        // Whichever branch runs, this replaces the _medalDesc built a few lines
                        // above. An earned medal shows a fixed text region instead of the level's
                        // own description.
                        if (Game.MEDAL_GOT[Game.CURRENT_LEVEL - 1])
                        {
                            _medalDesc = new Sprite("scroll_text", new Rectangle(1293, 302, 411, 126));
                            _medalDesc.Center();
                        }
                        else
                        {
                            _medalDesc = new Sprite("scroll_text", Game.MEDALTEXT[Game.CURRENT_LEVEL - 1]);
                            _medalDesc.Center();
                        }
                    }
                #endregion
                    
                #region Animations
                    // The old man loops over three frames. He is placed 150 to the left of the
                    // player's start near the end of Load, and standing beside him lets the Use
                    // button open the medal scroll.
                    _oldMan = new Animation();
                    _oldMan.TheTexture = AssetManager.Instance.GetTexture("end_stuff");
                    _oldMan.addFrame(new Rectangle(1050, 125, 150, 125));
                    _oldMan.addFrame(new Rectangle(1200, 125, 150, 125));
                    _oldMan.addFrame(new Rectangle(1350, 125, 150, 125));
                    _oldMan.Speed = 1500f;
                    _oldMan.Loop = true;
                    _oldMan.Center();

                    // A five-frame, non-looping effect. Load parks it far off-screen, and Update
                    // moves it and restarts it at frame 0 whenever Game.SHOWHIT is set.
                    _hitEffect = new Animation();
                    _hitEffect.TheTexture = AssetManager.Instance.GetTexture("particle");
                    _hitEffect.addFrame(new Rectangle(0, 0, 40, 37));
                    _hitEffect.addFrame(new Rectangle(40, 0, 40, 37));
                    _hitEffect.addFrame(new Rectangle(80, 0, 40, 37));
                    _hitEffect.addFrame(new Rectangle(120, 0, 40, 37));
                    _hitEffect.addFrame(new Rectangle(180, 0, 40, 37));
                    _hitEffect.Speed = 150f;
                    _hitEffect.Loop = false;

                    // Same layout as the hit effect, one row lower in the particle texture; it is
                    // driven by Game.SHOWBLOCK.
                    _blockEffect = new Animation();
                    _blockEffect.TheTexture = AssetManager.Instance.GetTexture("particle");
                    _blockEffect.addFrame(new Rectangle(0, 37, 40, 37));
                    _blockEffect.addFrame(new Rectangle(40, 37, 40, 37));
                    _blockEffect.addFrame(new Rectangle(80, 37, 40, 37));
                    _blockEffect.addFrame(new Rectangle(120, 37, 40, 37));
                    _blockEffect.addFrame(new Rectangle(180, 37, 40, 37));
                    _blockEffect.Speed = 150f;
                    _blockEffect.Loop = false;

                
                    // A six-frame, non-looping effect centred on its position, driven by
                    // Game.SHOWBREATH.
                    _deathBreath = new Animation();
                    _deathBreath.TheTexture = AssetManager.Instance.GetTexture("death_breath");
                    _deathBreath.addFrame(new Rectangle(0, 0, 150, 125));
                    _deathBreath.addFrame(new Rectangle(150, 0, 150, 125));
                    _deathBreath.addFrame(new Rectangle(300, 0, 150, 125));
                    _deathBreath.addFrame(new Rectangle(450, 0, 150, 125));
                    _deathBreath.addFrame(new Rectangle(600, 0, 150, 125));
                    _deathBreath.addFrame(new Rectangle(750, 0, 150, 125));
                    _deathBreath.Center();
                    _deathBreath.Speed = 750;
                    _deathBreath.Loop = false;


                #endregion
                //Audio Stuffs
                AudioManager.Instance.ListenerPosition = new Vector3(640, 360, 750);
                
                    // Banks are added on every Load. The music cue was requested in the
                    // constructor, before these calls run.
                    AudioManager.Instance.AddWavebank("WaveBank", "Content/Sound/Wave Bank.xwb");
                    AudioManager.Instance.AddSoundbank("WeaponSounds", "Content/Sound/WeaponSounds.xsb");
                    AudioManager.Instance.AddSoundbank("PeopleSounds", "Content/Sound/PeopleSounds.xsb");
                    AudioManager.Instance.AddSoundbank("MenuSounds", "Content/Sound/MenuSounds.xsb");
                    AudioManager.Instance.AddSoundbank("Music Bank", "Content/Sound/Music Bank.xsb");
                //Create the player
                    if (Game.CHAR == "Ninja")
                    {
                        // Only the strings Ninja, Soldier and Helbeard choose a character. A
                        // character object is built on first use and kept in its own field, so
                        // Reload can switch between characters without rebuilding them.
                        if (NinjaPlayer == null) { NinjaPlayer = new NinjaPlayer(_physicsManager); }
                        PlayerOne = NinjaPlayer;
                    }
                    else if (Game.CHAR == "Soldier")
                    {
                        if (SoldierPlayer == null) { SoldierPlayer = new SoldierPlayer(_physicsManager); }
                        PlayerOne = SoldierPlayer;
                    }
                    else if (Game.CHAR == "Helbeard")
                    {
                        if (VikingPlayer == null) { VikingPlayer = new VikingPlayer(_physicsManager); }
                        PlayerOne = VikingPlayer;
                    }
                

                //Instantiate hazards
                    Spikes = new List<Spikes>();
                    // With the Spikes list just above, these lists must exist before LoadEntities
                    // adds to them a few steps later.
                    BearTraps = new List<BearTrap>();
                    SpikeSwitches = new List<SpikeSwitch>();
                    SwingAxes = new List<SwingAxe>();


                //Arrow that shows exit
                    _exitArrow = new Sprite("arrow", new Rectangle(0, 0, 54, 26));
                    // The origin is the centre of the 54 by 26 arrow region, so rotation and
                    // placement are about its middle.
                    _exitArrow.Origin = new Vector2(27, 13);
                    _exitArrow.Position = new Vector2(1200, 360);

            //Windows
                _pauseScreen = new Sprite("pause");
                // The pause, game-over and level-complete screens are centred and drawn at 640,
                // 360 by Draw.
                _pauseScreen.Center();
                _gameOverScreen = new Sprite("game_over");
                _gameOverScreen.Center();
                _levelWinScreen = new Sprite("level_complete");
                _levelWinScreen.Center();

            //Start up the timer
                _gameOverTimer = new Timer("");
                // Game over shows its screen and accepts input only 1000 after it starts; the
                // level-win timer is given 1500.
                _gameOverTimer.RunTime = 1000;
                _levelWinTimer = new Timer("", 1500, false);
            
            //Load up Entities
                List<Rectangle> _list;
                // Collision is built first. Its merged surfaces feed the camera bounds, the shadow
                // pass, enemy placement and the enemy manager's updates.
                _list = LoadCollision(tempData);
                _surfaces = _list;
                // Must follow LoadCollision, because the bounds come from the merged surfaces.
                // LevelBounds is derived here as well.
                SetCamBounds(_surfaces);
                // LoadEntities moves the player to its start and adds traps to the layer that is
                // second-to-last at this point, before the shadow and player layers below are
                // appended.
                LoadEntities();
                // Game.NOENEMIES skips enemy creation entirely; the loops below then find no
                // enemies to add to the camera.
                if (!Game.NOENEMIES) 
                { LoadEnemies(_list); } //Enemies must be loaded before layers are added.



            #region Different layers

            //Sets the player layer and number
                gameCam.Layers.Insert(gameCam.Layers.Count, new CameraLayer("shadowLayer", Vector2.One, true));

                //Sets the player layer and layer number
                gameCam.Layers.Insert(gameCam.Layers.Count, new CameraLayer("playerLayer", Vector2.One, true));

                //Adds a shadow layer for the player
                _playerShadow = PlayerOne.DropShadow;
                // After both appends, Count - 2 is the new shadow layer and Count - 1 is the new
                // player layer. Later code uses those two offsets for shadows and for sprites.
                gameCam.Layers[gameCam.Layers.Count - 2].Add(_playerShadow);

                //Changes each layer so it doesn't sort.
                foreach (CameraLayer _layer in gameCam.Layers)
                {
                    // Turns off per-frame sorting on all layers, including those built by
                    // base.Load, so draw order follows insertion order.
                    _layer.SortEveryFrame = false;
                }

                //Adds the enemies and drop shadows to cameras
                foreach (Enemy _enemy in _enemyManager.Enemies)
                {
                    //Adds the enemy sprite
                        gameCam.Layers[gameCam.Layers.Count - 1].Add(_enemy);

                    //Adds the shadows for the enemies
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(_enemy.DropShadow);

                    //Adds the emitters for the enemies that need them (skulls)
                    if (_enemy is Skull)
                    {
                        // Skulls also carry a fire emitter. It goes into the shadow layer, so it
                        // draws beneath the enemies and the player.
                        Skull _skullEnemy = (Skull)_enemy;
                        // The emitter is added once here; enemies added later by the manager are
                        // not put into the camera by this loop.
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(_skullEnemy.FireEmitter);
                    }
                }

            //Set up holdables list
                _holdables = new List<Holdable>();

            //Adds the old man up here
                gameCam.Layers[gameCam.Layers.Count - 1].Add(_oldMan);

            //Adds the player to the camera
                gameCam.Layers[gameCam.Layers.Count - 1].Add(PlayerOne);
                // The player's layer index is saved because Reload adds new character objects to
                // it after more layers may exist.
                _playerLayer = gameCam.Layers.Count - 1;
                gameCam.Layers[gameCam.Layers.Count - 1].SortEveryFrame = false;
                //Set up the players effects
                    gameCam.Layers[gameCam.Layers.Count - 1].Add(_hitEffect);
                    // Effects are added after the player, so with sorting off they draw on top of
                    // the player sprite.
                    gameCam.Layers[gameCam.Layers.Count - 1].Add(_blockEffect);
                    gameCam.Layers[gameCam.Layers.Count - 1].Add(_deathBreath);
            #endregion

            //Set up the projectile manager 
                _projectileManager.Initialize(gameCam, _physicsManager);
            
            //Setup the camera
                gameCam.ScrollRegion = new Vector2(30, 30);
                // Scroll region and move speed tune how the camera trails the followed point;
                // Update keeps following the player while its health is above 0.
                gameCam.MoveSpeed = new Vector2(50, 90);

            //Create the compass
                _compass = new Sprite("arrow");
                // The origin is off the sprite's centre, so the compass arrow turns around a point
                // below its tip when Update sets its rotation.
                _compass.Origin = new Vector2(46, 78);
            
            //Set up the HUD
                AssetManager.Instance.AddFont("Content/Art/Fonts/menu_font_on", "menu_on");
                // Fonts are loaded before FPSDisplay is given the menu_on name.
                AssetManager.Instance.AddFont("Content/Art/Fonts/ninja_font2", "ninja_font");

                FPSDisplay.FontName = "menu_on";
                AssetManager.Instance.AddTexture("Content/Art/Menu Art/HUD_art", "hud_art");
                        // Heart, knife and shuriken icons are regions of HUD_art with origins at
                        // their centres, so Draw positions them by their middle.
                        _heartFull = new Sprite("hud_art", new Rectangle(160, 0, 40, 30));
                        _heartFull.Position = Vector2.Zero;
                        _heartFull.Origin = new Vector2(20, 15);

                        _heartEmpty = new Sprite("hud_art", new Rectangle(0, 0, 40, 30));
                        _heartEmpty.Position = Vector2.Zero;
                        _heartEmpty.Origin = new Vector2(20, 15);

                        _knife = new Sprite("hud_art", new Rectangle(31, 30, 46, 30));
                        _knife.Position = Vector2.Zero;
                        _knife.Origin = new Vector2(23, 15);

                        _shuriken = new Sprite("hud_art", new Rectangle(0, 30, 31, 30));
                        _shuriken.Position = Vector2.Zero;
                        _shuriken.Origin = new Vector2(15, 15);

                        // The background and the fill are two 167-pixel rows of one texture. Draw
                        // narrows the fill's source width to show the energy left.
                        _energyMeterBG = new Sprite("energy_bar", new Rectangle(0, 0, 167, 20));
                        _energyMeter = new Sprite("energy_bar", new Rectangle(0, 20, 167, 20));

                        // The FPS counter is placed but turned off.
                        FPSDisplay.FPSPositon = new Vector2(1180, 20);
                        FPSDisplay.ShowFPS = false;
                        
            //Set up some furthur important stuff - traps and whatnot
            foreach (SpikeSwitch _switch in SpikeSwitches)
            {
                // Links each switch to the spikes whose Name matches its TargetName. If several
                // spikes share that name, the last one in the list wins, because the inner loop
                // does not stop at a match.
                foreach (Spikes _spikes in Spikes)
                {
                    if (_spikes.Name.Equals(_switch.TargetName))
                    {
                        _switch.Spikes = _spikes;
                    }
                }
            }
            
            // The prompt texture is loaded here, after the HUD, and the prompt goes into the
            // player layer so it draws over the player.
            AssetManager.Instance.AddTexture("Content/Art/HUD/pickup_prompt", "pickup_prompt");
            _prompt = new Sprite("pickup_prompt", new Rectangle(0, 0, 29, 42));
            _prompt.Center();

            gameCam.Layers[gameCam.Layers.Count - 1].Add(_prompt);

            // Depends on lowestCol from LoadCollision. A surface bottom of 1200 gives a DropLimit
            // of 1150.
            PlayerOne.DropLimit = lowestCol - 50;

            // Set after LoadEntities has moved the player to Player Start, so the compass points
            // back to the start position.
            _objectiveLoc = PlayerOne.Position;

            // The old man stands 150 to the left of the player's start, level with it.
            _oldMan.Position = new Vector2(PlayerOne.Position.X - 150, PlayerOne.Position.Y);

            // Points the camera at the start before the first Update.
            gameCam.Follow(PlayerOne.Position);


                    // All-zero tint makes the prompt invisible until Update shows it.
                    _prompt.Tint = new Color(0, 0, 0, 0);
                    _prompt.Center();

                    // Parks the three effects at 99999, 99999 so they cannot be seen until a Game
                    // flag moves them.
                    _deathBreath.Position = (Vector2.One * 99999);
                    _hitEffect.Position = (Vector2.One * 99999);
                    _blockEffect.Position = (Vector2.One * 99999);

                    // OrigPosition is kept so Reload can pass the start position to whichever
                    // character is chosen next.
                    PlayerOne.OrigPosition = PlayerOne.Position;


        }

            /// <summary>
            /// Restarts the level in place. It clears the state flags, Game's per-run check flags
            /// and the timers, restarts the fade, resets enemies and bear traps, and re-chooses the
            /// character. Collision, traps and layers built by Load are reused as they are.
            /// </summary>
            public virtual void Reload()
            {
                GetMeOut = false;
                RestartThis = false;
                medalLocked = true;
                BruteForceRestart = false;
                _paused = false;
                _firstRun = true;
                _levelWin = false;
                _showingMedal = false;
                _gameOver = false;

                // These Game flags and the ghost count are cleared at each restart, so their
                // counting begins again with the new attempt.
                Game.checkNinjaAerial = false;
                Game.checkSoldierAerial = false;
                Game.checkVikingAerial = false;
                Game.checkChargedAttack = false;
                Game.checkProjectile = false;
                Game.checkMelee = false;
                Game.checkTrapDamage = false;
                Game.ghostCount = 0;
                #region Medal Medal Load Stuffs

                    // Rebuilds _medalDesc, since the medal may have been earned during the run
                    // that just ended. Level 0 has no medal entry and is skipped.
                    if (Game.CURRENT_LEVEL > 0 && Game.MEDAL_GOT[Game.CURRENT_LEVEL - 1])
                    {
                        _medalDesc = new Sprite("scroll_text", new Rectangle(1293, 302, 411, 126));
                        _medalDesc.Center();
                    }
                    else if (Game.CURRENT_LEVEL > 0)
                    {
                        _medalDesc = new Sprite("scroll_text", Game.MEDALTEXT[Game.CURRENT_LEVEL - 1]);
                        _medalDesc.Center();
                    }
                #endregion
                // BruteForceRestart is cleared a second time here; it was already cleared at the
                // top of the method.
                BruteForceRestart = false;

                    // Same fade rule as Load. _fadeInSprite.Tint and _flashOpac are reset just
                    // below, so the overlay starts fully opaque again.
                    if (Game.SEENINTRO || Game.CURRENT_LEVEL != 1)
                    {
                        if (!Game.SHOWEND)
                        {
                            _fadeIn.Start();
                        }
                    }

                _fadeInSprite.Tint = Color.White;
                _flashOpac = 1f;

                // Only the manager is reset; LoadEnemies is not called again here.
                _enemyManager.Reset();

                    if (NinjaPlayer != null)
                    {
                        // Each character built so far is hidden and its shadow made transparent.
                        // The chosen character is then Reset below, and _doShadows gives its
                        // shadow full alpha again when it finds a surface.
                        NinjaPlayer.NoDraw = true;
                        NinjaPlayer.DropShadow.Tint = new Color(0, 0, 0, 0);
                    }

                    if (SoldierPlayer != null)
                    {
                        SoldierPlayer.NoDraw = true;
                        SoldierPlayer.DropShadow.Tint = new Color(0, 0, 0, 0);
                    }
                    if (VikingPlayer != null)
                    {
                        VikingPlayer.NoDraw = true;
                        VikingPlayer.DropShadow.Tint = new Color(0, 0, 0, 0);
                    }
                   
                //Create the player
                    if (Game.CHAR == "Ninja")
                    {
                        // A character first created during Reload must be added to the camera by
                        // hand, because the layer setup in Load does not run again. Its shadow
                        // goes one layer below the player layer.
                        if (NinjaPlayer == null)
                        {
                            NinjaPlayer = new NinjaPlayer(_physicsManager);
                            gameCam.Layers[_playerLayer].Add(NinjaPlayer);
                            gameCam.Layers[_playerLayer - 1].Add(NinjaPlayer.DropShadow);
                        }
                        
                        // Copies the start position from the previous PlayerOne before the field
                        // is reassigned, so a character swap still starts at the level's start.
                        NinjaPlayer.OrigPosition = PlayerOne.OrigPosition;
                        PlayerOne = NinjaPlayer;
                        PlayerOne.Reset();
                    }
                    else if (Game.CHAR == "Soldier")
                    {
                        if (SoldierPlayer == null)
                        {
                            SoldierPlayer = new SoldierPlayer(_physicsManager);
                            gameCam.Layers[_playerLayer].Add(SoldierPlayer);
                            gameCam.Layers[_playerLayer - 1].Add(SoldierPlayer.DropShadow);
                        }
                        
                        SoldierPlayer.OrigPosition = PlayerOne.OrigPosition;
                        PlayerOne = SoldierPlayer;
                        PlayerOne.Reset();
                    }
                    else if (Game.CHAR == "Helbeard")
                    {
                        if (VikingPlayer == null)
                        {
                            VikingPlayer = new VikingPlayer(_physicsManager);
                            gameCam.Layers[_playerLayer].Add(VikingPlayer);
                            gameCam.Layers[_playerLayer - 1].Add(VikingPlayer.DropShadow);
                        }
                        VikingPlayer.OrigPosition = PlayerOne.OrigPosition;
                        PlayerOne = VikingPlayer;
                        PlayerOne.Reset();
                    }
                

                // Re-applied because the chosen character may be a new object that never received
                // it in Load.
                PlayerOne.DropLimit = lowestCol - 50;

                // Reset timers are no longer Expired, which lets Update enter the normal play
                // branch again.
                _gameOverTimer.Reset();
                _levelWinTimer.Reset();

                // Same name matching as in Load, so each switch is tied to its spikes again.
                foreach (SpikeSwitch _switch in SpikeSwitches)
                {
                    foreach (Spikes _spikes in Spikes)
                    {
                        if (_spikes.Name.Equals(_switch.TargetName))
                        {
                            _switch.Spikes = _spikes;
                        }
                    }
                }

                // Only bear traps are reset here; spikes, axes and switches keep the state they
                // had.
                foreach (BearTrap _trap in BearTraps)
                {
                    _trap.Reset();
                }

                // Moves the camera back to the chosen character.
                gameCam.Follow(PlayerOne.Position);


                // Hides the prompt and parks the effects far off-screen, as at the end of Load.
                _prompt.Tint = new Color(0, 0, 0, 0);
                _prompt.Center();

                _deathBreath.Position = (Vector2.One * 99999);
                _hitEffect.Position = (Vector2.One * 99999);
                _blockEffect.Position = (Vector2.One * 99999);
            }

            /// <summary>
            /// Works out the smallest box around all merged surfaces and turns it into the camera
            /// bounds and LevelBounds. Surfaces from LoadCollision hold their centre in X, so Left
            /// here is a surface's centre and Right is the centre plus the full width.
            /// </summary>
            private void SetCamBounds(List<Rectangle> _list)
            {
                int _minX = int.MaxValue, _maxX = int.MinValue, _minY = int.MaxValue, _maxY = int.MinValue;

                // Widens the four extents with each surface, starting from the opposite int
                // limits.
                foreach (Rectangle _surface in _list)
                {
                    if (_surface.Left < _minX)
                    {
                        _minX = _surface.Left;
                    }
                    if (_surface.Right > _maxX)
                    {
                        _maxX = _surface.Right;
                    }

                    if (_surface.Top < _minY)
                    {
                        _minY = _surface.Top;
                    }
                    if (_surface.Bottom > _maxY)
                    {
                        _maxY = _surface.Bottom;
                    }
                }

                // For Left 0, Right 2000, Top 400 and Bottom 1000, the bounds become (-1280, -320,
                // 2000, 700): the origin moves 1280 left and 720 up, and the height gains 100.
                gameCam.Bounds = new Rectangle(_minX - 1280, _minY - 720, _maxX - _minX, _maxY - _minY + 100);

                // Rectangle is a struct, so LevelBounds is a separate copy. Growing it does not
                // change gameCam.Bounds; the example above becomes 3500 wide and 1700 tall.
                LevelBounds = gameCam.Bounds;
                LevelBounds.Height += 1000;
                LevelBounds.Width += 1500;
            }

            #region Shadows

                /// <summary>
                /// For the player, and then for each enabled enemy inside the camera view, this
                /// finds the nearest surface top below the point and more than 15 above it. The
                /// shadow is placed 13 above that top and scaled down with the distance. Because
                /// surface X is a centre, Left - Width/2 and Right - Width/2 are the true edges,
                /// each pulled in by 15.
                /// </summary>
                private void _doShadows() //Goes directly off positions, a lot faster. Instead it does a foreach when a Sprite is confirmed as being a candidate for a shadow. Uses a different method to figure out if in bounds.
                {
                    float _shadowDist = float.PositiveInfinity;
                    // The shadow is hidden first, by its scale so that its tint is kept, and made
                    // visible again only if a surface below is found.
                    PlayerOne.DropShadow.Scale = Vector2.Zero;
                    foreach (Rectangle _surface in _surfaces)
                    {
                        // The nearest surface wins because _shadowDist shrinks with each match. A
                        // later surface counts only if its top is closer above the player.
                        if (PlayerOne.Position.X > _surface.Left - (_surface.Width / 2) + 15 && PlayerOne.Position.X < _surface.Right - (_surface.Width / 2) - 15
                            && PlayerOne.Position.Y < _surface.Top - 15 && _surface.Top - PlayerOne.Position.Y < _shadowDist)
                        {
                            _shadowDist = _surface.Top - PlayerOne.Position.Y;
                            if (PlayerOne.FacingRight)
                            {
                                PlayerOne.DropShadow.Position = new Vector2(PlayerOne.Position.X, _surface.Top - 13);
                            }
                            else
                            {
                                PlayerOne.DropShadow.Position = new Vector2(PlayerOne.Position.X, _surface.Top - 13);
                            }
                            // Scale is 1 minus distance over 1000. A gap of 200 gives 0.8, and a
                            // gap of 1000 gives 0.
                            PlayerOne.DropShadow.Scale = Vector2.One * (1 - _shadowDist / 1000);
                            // The three-argument Color constructor gives full alpha. This brings
                            // back a shadow that Reload made transparent while keeping its colour.
                            PlayerOne.DropShadow.Tint = new Color(PlayerOne.DropShadow.Tint.R, PlayerOne.DropShadow.Tint.G, PlayerOne.DropShadow.Tint.B);
                        }
                    }

                    foreach (Enemy _enemy in _enemyManager.Enemies)
                    {
                            // Enemies that are off-screen or disabled are skipped, so their
                            // shadows keep whatever position and scale they had last.
                            if (_enemy.Enabled && _enemy.Position.X > gameCam.CurrentViewArea.Left && _enemy.Position.X < gameCam.CurrentViewArea.Right
                                && _enemy.Position.Y > gameCam.CurrentViewArea.Top && _enemy.Position.Y < gameCam.CurrentViewArea.Bottom)
                            {
                                _shadowDist = float.PositiveInfinity;
                                _enemy.DropShadow.Scale = Vector2.Zero;
                                foreach (Rectangle _surface in _surfaces)
                                {
                                    // Enemies whose DrawShadow is false never match, so their
                                    // shadow stays at zero scale while they are on screen.
                                    if (_enemy.DrawShadow && _enemy.Position.X > _surface.Left - (_surface.Width / 2) + 15 && _enemy.Position.X < _surface.Right - (_surface.Width / 2) - 15
                                        && _enemy.Position.Y < _surface.Top - 15 && _surface.Top - _enemy.Position.Y < _shadowDist)
                                    {
                                        _shadowDist = _surface.Top - _enemy.Position.Y;
                                        if (_enemy.FacingRight)
                                        {
                                            _enemy.DropShadow.Position = new Vector2(_enemy.Position.X, _surface.Top - 13);
                                        }
                                        else
                                        {
                                            _enemy.DropShadow.Position = new Vector2(_enemy.Position.X, _surface.Top - 13);
                                        }
                                        _enemy.DropShadow.Scale = Vector2.One * (1 - _shadowDist / 1000);
                                        _enemy.DropShadow.Tint = new Color(_enemy.DropShadow.Tint.R, _enemy.DropShadow.Tint.G, _enemy.DropShadow.Tint.B);
                                        }
                                }
                        }
                    }

                }
        
            #endregion
            /// <summary>
            /// Turns named editor entities into the player start, kill zones and traps. Entity
            /// names that are not listed are ignored, and entities named Camera are skipped on
            /// purpose. Trap animations go into the layer that is second-to-last when this runs,
            /// before Load appends the shadow and player layers.
            /// </summary>
            protected virtual void LoadEntities()
            {
                _killZones = new List<Rectangle>();
                _healths = new List<HealthPickup>();

                foreach (EditorEntity _entity in entities)
                {
                    // If more than one Player Start exists, the last one in the list sets the
                    // position.
                    if (_entity.Name == "Player Start") { PlayerOne.Position = _entity.Position; }
                    else if (_entity.Name == "Camera") { }
                    else if (_entity.Name == "Kill Zone") 
                    { 
                        // Entity positions are centres. Position (500, 300) with size (200, 100)
                        // gives the rectangle (400, 250, 200, 100).
                        _killZones.Add(new Rectangle((int)(_entity.Position.X - (_entity.Size.X / 2f)), (int)(_entity.Position.Y - (_entity.Size.Y / 2f)),
                            (int)_entity.Size.X, (int)_entity.Size.Y)); 
                    }
                    else if (_entity.Name == "Spikes") 
                    { 
                        // The first attribute value is passed to Spikes. Load and Reload later
                        // match spikes to switches by each Spikes entry's Name.
                        Spikes.Add(new Spikes(_entity.AttributeValues[0], _entity.Position));
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(Spikes[Spikes.Count - 1].TheAnim);
                        
                    }
                    else if (_entity.Name == "Swing Axe") 
                    { 
                        // Swing axes take the first attribute value and the position; Update
                        // checks them every play frame, with no falling or ground condition.
                        SwingAxes.Add(new SwingAxe(_entity.AttributeValues[0], _entity.Position));
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(SwingAxes[SwingAxes.Count - 1].TheAnim);
                        
                    }
                    else if (_entity.Name == "Bear Trap") 
                    { 
                        // Bear traps need only a position; they can be set off once until Reload
                        // resets them.
                        BearTraps.Add(new BearTrap(_entity.Position));
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(BearTraps[BearTraps.Count - 1].TheAnim);
                    }
                    else if (_entity.Name == "Spike Switch") 
                    { 
                        // The switch is built from the first attribute value. Its link to spikes
                        // is made later through TargetName, after all entities exist.
                        SpikeSwitches.Add(new SpikeSwitch(_entity.AttributeValues[0], _entity.Position));
                        gameCam.Layers[gameCam.Layers.Count - 2].Add(SpikeSwitches[SpikeSwitches.Count - 1].TheAnim);
                    }
                }
            }


        #region Loading Collisions
            /// <summary>
            /// brings through durability etc from the editor and rebuilds under 1 list for easy collision, organises them to be non-redundant
            /// </summary>
            /// <param name="tempData"></param>
            /// <returns></returns>
            protected virtual List<Rectangle> LoadCollision(EditorLevelData tempData)
            {
                #region Generating blank values
                    //Rectangles
                        List<Rectangle> _rawSurfaces, _slats, _finalSurfaces, _checkRects;
                        // _processedSurfaces holds groups of rectangles whose tops lie within 10
                        // of each other; each group is merged left to right into longer surfaces.
                        List<List<Rectangle>> _processedSurfaces;

                    //Dictionaries
                        Dictionary<string, Rectangle> _collisionStuffs = new Dictionary<string, Rectangle>();
                        // Each ground sprite source maps to a collision box. Only the box's Y
                        // (offset from the sprite position), Width and Height are read; X is
                        // ignored for these entries.
                        _collisionStuffs.Add("rock_grass1", new Rectangle(0, -127, 305, 25));
                        _collisionStuffs.Add("rock_grass2", new Rectangle(0, -127, 305, 25));
                        _collisionStuffs.Add("rock_grass3", new Rectangle(0, -127, 305, 25));
                        _collisionStuffs.Add("rock_grass4", new Rectangle(0, -127, 305, 25));
                        _collisionStuffs.Add("rock_grass5", new Rectangle(0, -127, 305, 25));
                        _collisionStuffs.Add("rock_grass6", new Rectangle(0, -127, 305, 25));
                        _collisionStuffs.Add("rock_grass_cliff1", new Rectangle(0, -180, 306, 25));
                        _collisionStuffs.Add("rock_grass_cliff2", new Rectangle(0, -180, 306, 25));
                        _collisionStuffs.Add("rock_grass_cliff_end1", new Rectangle(0, -163, 373, 25));
                        _collisionStuffs.Add("rock_grass_cliff_end2", new Rectangle(0, -127, 374, 25));
                        _collisionStuffs.Add("rock_grass_end1", new Rectangle(0, -127, 373, 25));
                        _collisionStuffs.Add("rock_grass_single1", new Rectangle(0, -127, 458, 25));

                            //Forest tiles
                            _collisionStuffs.Add("for_grass1", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass2", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass3", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass4", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass5", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass6", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass7", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass8", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass9", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass10", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_grass11", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("for_cliff_grass", new Rectangle(0, -180, 306, 25));
                            _collisionStuffs.Add("for_cliff_grass2", new Rectangle(0, -180, 306, 25));
                            _collisionStuffs.Add("for_cliffend_grass", new Rectangle(0, -163, 373, 25));
                            _collisionStuffs.Add("for_overhanggrass", new Rectangle(0, -127, 374, 25));
                            _collisionStuffs.Add("for_end_grass", new Rectangle(0, -127, 373, 25));
                            _collisionStuffs.Add("for_platform_grass", new Rectangle(0, -127, 458, 25));

                            //Mud tiles
                            _collisionStuffs.Add("mud_grass1", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass2", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass3", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass4", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass5", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass6", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass7", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass8", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass9", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass10", new Rectangle(0, -127, 305, 25));
                            _collisionStuffs.Add("mud_grass_cliff", new Rectangle(0, -120, 375, 25));
                            _collisionStuffs.Add("mud_grass_cliff2", new Rectangle(0, -180, 306, 25));
                            _collisionStuffs.Add("mud_grass_cliffend", new Rectangle(0, -150, 373, 25));
                            _collisionStuffs.Add("mud_overhanggrass", new Rectangle(0, -127, 374, 25));
                            _collisionStuffs.Add("mud_grass_end", new Rectangle(0, -127, 373, 25));
                            _collisionStuffs.Add("mud_grass_single", new Rectangle(0, -127, 458, 25));

                            //Castle tiles
                            _collisionStuffs.Add("castle_grass1", new Rectangle(0, -130, 305, 25));
                            _collisionStuffs.Add("castle_grass2", new Rectangle(0, -130, 305, 25));
                            _collisionStuffs.Add("castle_grass3", new Rectangle(0, -130, 305, 25));
                            _collisionStuffs.Add("castle_grass4", new Rectangle(0, -130, 305, 25));
                            _collisionStuffs.Add("castle_grass5", new Rectangle(0, -130, 305, 25));
                            _collisionStuffs.Add("castle_grass6", new Rectangle(0, -130, 305, 25));
                            _collisionStuffs.Add("castle_grass7", new Rectangle(0, -130, 305, 25));
                            //Stack platforms
                            _collisionStuffs.Add("castle_plat3", new Rectangle(0, -47, 230, 25));
                            _collisionStuffs.Add("castle_plat4", new Rectangle(0, -130, 230, 25));
                            //backing
                            _collisionStuffs.Add("castle_plat1", new Rectangle(0, -130, 538, 25));
                            _collisionStuffs.Add("castle_plat2", new Rectangle(0, -130, 538, 25));
                            _collisionStuffs.Add("castle_virtend1", new Rectangle(0, -4, 120, 25));
                            _collisionStuffs.Add("castle_virtend2", new Rectangle(0, -4, 83, 25));
                            _collisionStuffs.Add("castle_plat_end", new Rectangle(0, -130, 120, 25));


                        //Thin dictionary for platforms
                        Dictionary<string, Rectangle> _thinStuffs = new Dictionary<string, Rectangle>();
                        // Thin ledges use a 10-high box placed 10 above the sprite position. For
                        // these entries too, only Y, Width and Height are used.
                        _thinStuffs.Add("rock_ledge_short", new Rectangle(0, -10, 141, 10));              
                        _thinStuffs.Add("rock_ledge_medium", new Rectangle(0, -10, 257, 10));             
                        _thinStuffs.Add("rock_ledge_long", new Rectangle(0, -10, 510, 10));

                        _thinStuffs.Add("for_ledge_small", new Rectangle(0, -10, 141, 10));
                        _thinStuffs.Add("for_ledge_med", new Rectangle(0, -10, 257, 10));
                        _thinStuffs.Add("for_ledge_long", new Rectangle(0, -10, 510, 10));

                        _thinStuffs.Add("mud_ledge_short", new Rectangle(0, -10, 141, 10));
                        _thinStuffs.Add("mud_ledge_med", new Rectangle(0, -10, 257, 10));
                        _thinStuffs.Add("mud_ledge_medium", new Rectangle(0, -10, 257, 10));
                        _thinStuffs.Add("mud_ledge_long", new Rectangle(0, -10, 510, 10));

                        _thinStuffs.Add("castle_chain", new Rectangle(50, 0, 100, 10));

                    //Lists
                        _rawSurfaces = new List<Rectangle>();
                        _slats = new List<Rectangle>();
                        _processedSurfaces = new List<List<Rectangle>>();
                        _finalSurfaces = new List<Rectangle>();
                #endregion

                #region Scanning for collidable objects

                //Goes through the entire list looking for collidable objects, adds objects to the list
                if (tempData.SpriteData.Count > 0)
                {
                    // A sprite whose source is in neither dictionary adds no collision. An empty
                    // SpriteData list leaves all lists empty and returns an empty surface list.
                    foreach (EditorSpriteData _data in tempData.SpriteData)
                    {

                        //Add regular stuffs
                        if (_collisionStuffs.ContainsKey(_data.SpriteSource))
                        {
                            Rectangle _rectToAdd = new Rectangle();
                            // Ground rectangles are stored by their left edge. rock_grass1 at
                            // (1000, 600) gives (848, 473, 305, 25): 1000 - 152 = 848 and 600 -
                            // 127 = 473.
                            _rectToAdd.X = (int)_data.Position.X - ((_collisionStuffs[_data.SpriteSource].Width / 2));
                            _rectToAdd.Y = (int)_data.Position.Y + _collisionStuffs[_data.SpriteSource].Y;
                            _rectToAdd.Width = _collisionStuffs[_data.SpriteSource].Width;
                            _rectToAdd.Height = _collisionStuffs[_data.SpriteSource].Height;
                            _rawSurfaces.Add(_rectToAdd);
                        }
                        if (_thinStuffs.ContainsKey(_data.SpriteSource))
                        {
                            Rectangle _rectToAdd = new Rectangle();
                            // The thin rectangle keeps the sprite's X, which the static body below
                            // uses as its position. The slat copy is turned into the left-edge
                            // form first.
                            _rectToAdd.X = (int)_data.Position.X;
                            _rectToAdd.Y = (int)_data.Position.Y + _thinStuffs[_data.SpriteSource].Y;
                            _rectToAdd.Width = _thinStuffs[_data.SpriteSource].Width;
                            _rectToAdd.Height = _thinStuffs[_data.SpriteSource].Height;
                            // The slat list takes the left-edge form the ground tiles use.
                            _slats.Add(new Rectangle(_rectToAdd.X - _rectToAdd.Width / 2, _rectToAdd.Y, _rectToAdd.Width, _rectToAdd.Height));

                            // Each thin ledge gets its own static body at once, with category Cat8
                            // colliding with Cat7. The merged ledges get a second set of bodies
                            // later, with Cat1 and Cat2.
                            Body _rBody = new Body();
                            _rBody = BodyFactory.Instance.CreateRectangleBody(_physicsManager.PhysicsSimulator,
                                _rectToAdd.Width, _rectToAdd.Height, 1);
                            _rBody.Mass = 100;

                            _rBody.Position = new Vector2(_rectToAdd.X, _rectToAdd.Y);
                            _rBody.IsStatic = true;
                            Geom _rGeoms = GeomFactory.Instance.CreateRectangleGeom(_physicsManager.PhysicsSimulator, _rBody,
                                    _rectToAdd.Width, _rectToAdd.Height);
                            _rGeoms.CollisionCategories = CollisionCategory.Cat8;
                            _rGeoms.CollidesWith = CollisionCategory.Cat7;

                        }


                    }
                }
                #endregion

                #region Orgniasing the list of collidable objects

                #region Loop to get rid of surfaces with Z axis lower than other
                //This loop gets rid of objects with a lower Z axis than another object with the same X axis and within a class accepted range to it.
                //This is for collidable purposes - collision can leave the character stuck to lower objects.
                    bool _found = false;
                    
                    #region Orginising surfaces by height difference

                        // Sorts ground surfaces into height bands. Each surface joins the first
                        // group with any member whose Y is within 10 of its own; otherwise it
                        // starts a new group. Y values 473 and 480 share a group, while 473 and
                        // 490 do not. A group can spread beyond 10 because any member can match.
                        foreach (Rectangle _surface in _rawSurfaces)
                        {
                            _found = false;

                            //Loops through all lists in the surfaces category.
                            for (int _surfacesCounter = 0; _surfacesCounter < _processedSurfaces.Count && !_found; _surfacesCounter++)
                            {
                                //loops through all platforms in individual surface
                                for (int _surfaceCounter = 0; _surfaceCounter < _processedSurfaces[_surfacesCounter].Count && !_found; _surfaceCounter++)
                                {
                                    //The surfaces that are being compared
                                    Rectangle _testRect = _processedSurfaces[_surfacesCounter][_surfaceCounter];

                                    //If within 10 units of each other
                                    if (_testRect.Y >= _surface.Y - 10 && _testRect.Y <= _surface.Y + 10)
                                    {
                                        _found = true;
                                        _processedSurfaces[_surfacesCounter].Add(_surface);
                                    }
                                }
                            }

                            //If no surfaces with correct height
                            if (!_found)
                            {
                                _processedSurfaces.Add(new List<Rectangle>());
                                _processedSurfaces[_processedSurfaces.Count - 1].Add(_surface);
                            }

                            // lowestCol tracks the largest Bottom among all surfaces, whether they
                            // joined a group or started one. It later sets the player's DropLimit,
                            // and it starts at 0.
                            if (_surface.Bottom > lowestCol)
                            {
                                // Runs for each raw ground surface whichever branch ran above;
                                // thin ledges do not affect lowestCol.
                                lowestCol = _surface.Bottom;
                            }
                        }
                    #endregion

                    

                    #region Sorting and combining compatible platforms
                        // Groups with more than one surface are sorted by left X and merged. Each
                        // starting rectangle is turned into centre form, and any later rectangle
                        // whose left edge lies within 10 of its right edge is joined on. Two
                        // 305-wide tiles at left 0 and 305 start as centre 152, width 305, right
                        // edge 304. The second has X 305, inside (294, 314), so it merges into
                        // width 610 with centre 304.
                        foreach (List<Rectangle> _rectList in _processedSurfaces)
                        {
                            if (_rectList.Count > 1)
                            {
                                _rectList.Sort(CompareByPosition);

                                for (int x = 0; x < _rectList.Count; x++)
                                {
                                    Rectangle _testRect = new Rectangle();
                                    _testRect.X = _rectList[x].X + _rectList[x].Width / 2;
                                    _testRect.Y = _rectList[x].Y;
                                    _testRect.Height = _rectList[x].Height;
                                    _testRect.Width = _rectList[x].Width;

                                    for (int y = 1; y < _rectList.Count; y++)
                                    {

                                        //Checks if the two banks of platforms are within range
                                        if (_rectList[y].X > _testRect.X - 5 + (_testRect.Width / 2) - 5 && _rectList[y].X < _testRect.X + 5 + (_testRect.Width / 2) + 5)
                                        {
                                            //Increases width of test rect based on difference
                                            _testRect.Width += _rectList[y].Width;
                                            // Shifting the centre by half the added width keeps
                                            // the left edge close to where it was, allowing for
                                            // integer rounding.
                                            _testRect.X += _rectList[y].Width / 2;

                                            //Removes the platform that was added
                                            _rectList.Remove(_rectList[y]);

                                            //Goes back one, because this platform was removed.
                                            y--;
                                        }
                                    }
                                    // One merged rectangle is kept per starting index. Rectangles
                                    // merged into it were removed from the list and do not start a
                                    // surface of their own.
                                    _finalSurfaces.Add(_testRect);
                                }
                            }
                            else 
                            {
                                // A lone surface is only turned from left-edge form into centre
                                // form.
                                Rectangle _toAdd = new Rectangle();
                                _toAdd.X = _rectList[0].X + _rectList[0].Width / 2;
                                _toAdd.Y = _rectList[0].Y;
                                _toAdd.Height = _rectList[0].Height;
                                _toAdd.Width = _rectList[0].Width;
                                _finalSurfaces.Add(_toAdd); 
                            }
                        }
                    #endregion

                    #region Creating surfaces for collisions
                        // One static body per merged ground surface, placed at its centre X and
                        // top Y. Category Cat1 plus Cat8 colliding with Cat2 plus Cat7 lets both
                        // sets of colliders meet the ground.
                        foreach (Rectangle surface in _finalSurfaces)
                        {
                            Body _rBody = new Body();
                            _rBody = BodyFactory.Instance.CreateRectangleBody(_physicsManager.PhysicsSimulator,
                                surface.Width, surface.Height, 1);
                            _rBody.Mass = 100;

                            _rBody.Position = new Vector2(surface.X, surface.Y);
                            _rBody.IsStatic = true;
                            Geom _rGeoms = GeomFactory.Instance.CreateRectangleGeom(_physicsManager.PhysicsSimulator, _rBody,
                                    surface.Width, surface.Height);
                            _rGeoms.CollisionCategories = CollisionCategory.Cat1 | CollisionCategory.Cat8;
                            _rGeoms.CollidesWith = CollisionCategory.Cat2 | CollisionCategory.Cat7;
                        }
                    #endregion
                #endregion

                #region Do the thin stuffs now

                    //Clears _processedSurfaces
                    _processedSurfaces = new List<List<Rectangle>>();

                    #region Causing redundancy for thin objects, and sorting them into list

                        // _checkRects gathers only the merged thin ledges. They alone get the Cat1
                        // bodies and the drawn squares below, while _finalSurfaces also receives
                        // them for the return value.
                        _checkRects = new List<Rectangle>();
                        _found = false;

                        // This pass groups _slats, the thin ledges, the same way as the ground
                        // pass.
                        foreach (Rectangle item in _slats)
                        {
                            _found = false;

                            //Goes by list
                            for (int _listCounter = 0; _listCounter < _processedSurfaces.Count && !_found; _listCounter++)
                            {
                                //Loops through individual lists
                                for (int _listItemCounter = 0; _listItemCounter < _processedSurfaces[_listCounter].Count && !_found; _listItemCounter++)
                                {
                                    Rectangle _testRect = _processedSurfaces[_listCounter][_listItemCounter];

                                    // Same 10-unit height banding as the ground pass, applied to
                                    // ledges.
                                    if (_testRect.Y >= item.Y - 10 && _testRect.Y <= item.Y + 10)
                                    {
                                        _found = true;
                                        _processedSurfaces[_listCounter].Add(item);
                                    }
                                }
                            }

                            if (!_found)
                            {
                                _processedSurfaces.Add(new List<Rectangle>());
                                _processedSurfaces[_processedSurfaces.Count - 1].Add(item);
                            }
                        }
                    #endregion

                    #region Combining the platforms
                        // Same sorting and edge-to-edge merging as the ground pass. Each merged
                        // ledge goes into both _checkRects and _finalSurfaces.
                        foreach (List<Rectangle> _rectList in _processedSurfaces)
                        {
                            if (_rectList.Count > 1)
                            {
                                //orders list by position, so it goes in the corect order
                                _rectList.Sort(CompareByPosition);

                                for (int _rectCounter = 0; _rectCounter < _rectList.Count; _rectCounter++)
                                {
                                    Rectangle _testRect = new Rectangle();
                                    _testRect.X = _rectList[_rectCounter].X + _rectList[_rectCounter].Width / 2;
                                    _testRect.Y = _rectList[_rectCounter].Y;
                                    _testRect.Height = _rectList[_rectCounter].Height;
                                    _testRect.Width = _rectList[_rectCounter].Width;

                                    
                                    for (int _rectTestCounter = 1; _rectTestCounter < _rectList.Count; _rectTestCounter++)
                                    {
                                        //Checks if the two banks of platforms are within range
                                        if (_rectList[_rectTestCounter].X > _testRect.X - 5 + (_testRect.Width / 2) - 5 && _rectList[_rectTestCounter].X < _testRect.X + 5 + (_testRect.Width / 2) + 5)
                                        {
                                            //Increases width of test rect based on difference
                                            _testRect.Width += _rectList[_rectTestCounter].Width;
                                            _testRect.X += _rectList[_rectTestCounter].Width / 2;

                                            //Removes the platform that was added
                                            _rectList.Remove(_rectList[_rectTestCounter]);

                                            //Goes back one, because this platform was removed.
                                            _rectTestCounter--;
                                        }
                                    }

                                    _checkRects.Add(_testRect);
                                    // Adding to _finalSurfaces here is what lets the camera
                                    // bounds, the shadows and enemy placement use thin ledges as
                                    // well.
                                    _finalSurfaces.Add(_testRect);
                                }
                            }
                            else 
                            {
                                Rectangle _toAdd = new Rectangle();
                                _toAdd.X = _rectList[0].X + _rectList[0].Width / 2;
                                _toAdd.Y = _rectList[0].Y;
                                _toAdd.Height = _rectList[0].Height;
                                _toAdd.Width = _rectList[0].Width;
                                _checkRects.Add(_toAdd);

                                _finalSurfaces.Add(_toAdd); 
                            }
                            
                        }
                    #endregion

                #region Creating physics geoms for thin objects
                        // Merged ledges collide only as Cat1 against Cat2, unlike the per-ledge
                        // Cat8 bodies made during the scan.
                        foreach (Rectangle surface in _checkRects)
                        {
                            Body _rBody = new Body();
                            _rBody = BodyFactory.Instance.CreateRectangleBody(_physicsManager.PhysicsSimulator,
                                surface.Width, surface.Height, 1);
                            _rBody.Mass = 100;

                            _rBody.Position = new Vector2(surface.X, surface.Y);
                            _rBody.IsStatic = true;
                            Geom _rGeoms = GeomFactory.Instance.CreateRectangleGeom(_physicsManager.PhysicsSimulator, _rBody, surface.Width, surface.Height);
                            _rGeoms.CollisionCategories = CollisionCategory.Cat1;
                            _rGeoms.CollidesWith = CollisionCategory.Cat2;

                            
                            // Each merged ledge is also drawn as a white square in the
                            // second-to-last layer existing at this point in Load.
                            DrawableSquare _drawThing = new DrawableSquare(new Vector2(surface.X, surface.Y), 
                                new Vector2(surface.Width, surface.Height));
                            _drawThing.Tint = Color.White;

                            gameCam.Layers[gameCam.Layers.Count - 2].Add(_drawThing);
                        }
                    #endregion

                #endregion
                // All returned rectangles hold their centre in X and their top in Y. SetCamBounds,
                // _doShadows and LoadEnemies all read them that way.
                return _finalSurfaces;
                #endregion
               
            }
        #endregion

        #region Loading Enemies
        /// <summary>
        /// Places enemy entities on the merged surfaces. For the listed names, the first attribute
        /// is the enemy's name and an optional second attribute is a patrol length. The first
        /// surface whose centre-form X span holds the spawn X, and whose top is near the spawn Y,
        /// supplies the patrol and activation zones. Enemies with no surface are logged and not
        /// created.
        /// </summary>
        protected virtual void LoadEnemies(List<Rectangle> _list)
            {
                Rectangle _match = new Rectangle();
                // A Width of 0 means no surface was found; the match is reset to that value for
                // each entity.
                _match = new Rectangle(0, 0, 0, 0);
                string _message;
                Vector2 _spawnPos;
                string _name;
                Rectangle _patrolSurface, _enemyZone, _skullArea;

                //Goes through all entities, selecting the enemies
                foreach (EditorEntity _entity in entities)
                {
                    //resets the message
                    _match = new Rectangle(0, 0, 0, 0);
                    // Holds the text for the failure logs. It changes only after a match is found.
                    _message = "no match";

                    //Checks to see if the enemy is standard.
                    if (_entity.Name == "Light Ninja" || _entity.Name == "Heavy Ninja" || _entity.Name == "Poleaxe" || _entity.Name == "Spear"
                        || _entity.Name == "Ranger" || _entity.Name == "Archer" || _entity.Name == "Elite" || _entity.Name == "Skull" )
                    {
                        // Writes each listed enemy name to the console as it is read.
                        System.Console.WriteLine(_entity.Name);
                        //Counts the number of enemies, for testing purposes.
                        _enemyCount++;

                        _spawnPos = _entity.Position;
                        // AttributeValues[0] becomes the enemy's name; Skeleton entities use the
                        // entity name instead.
                        _name = _entity.AttributeValues[0];

                        //Determines wether it has a patrol path, and if it does, goes and finds a corresponding surface
                        if (_entity.AttributeValues.Count > 1 && int.Parse(_entity.AttributeValues[1]) > 0)
                        {
                            foreach (Rectangle _r in _list)
                            {
                                // With a patrol length, the spawn Y may be up to 100 above or 100
                                // below the surface top.
                                if (_entity.Position.X > _r.X - (_r.Width / 2) && _entity.Position.X < _r.X + (_r.Width / 2) && _entity.Position.Y < _r.Y + 100 && _entity.Position.Y > _r.Y - 100)
                                {
                                    _match = _r;
                                    _message = "match bad";
                                    break;
                                }
                            }

                            // Nothing is added unless a surface matched, even though the patrol
                            // rectangle below does not use the surface.
                            if (_match.Width > 0)//If a correct match was found
                            {
                                //Sets up the enemies paths
                                    _patrolSurface = new Rectangle((int)_spawnPos.X - int.Parse(_entity.AttributeValues[1]) / 2, (int)_spawnPos.Y,
                                                                    int.Parse(_entity.AttributeValues[1]), 25);
                                    // The zone covers the matched surface minus 40 on each side,
                                    // from 250 above its top, 300 tall. Centre 1000, width 610,
                                    // top 473 gives (735, 223, 530, 300).
                                    _enemyZone = new Rectangle(_match.X - (_match.Width / 2) + 40, _match.Y - 250, _match.Width - 80, 300);

                                //Sets up the enemy with the relevent dimensions.
                                    if (_entity.Name == "Light Ninja") { _enemyManager.AddLightNinja(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager);}
                                    else if (_entity.Name == "Poleaxe") { _enemyManager.AddPoleaxe(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager);}
                                    else if (_entity.Name == "Spear") { _enemyManager.AddSpear(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager);}
                                    else if (_entity.Name == "Ranger") { _enemyManager.AddRanger(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager);}
                                    else if (_entity.Name == "Archer") { _enemyManager.AddArcher(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Elite") { _enemyManager.AddElite(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager);}
                                    else if (_entity.Name == "Skull") { _enemyManager.AddSkull(_spawnPos, _name, _patrolSurface, _physicsManager);}

                                //Outputs diagnostic data
                                System.Console.WriteLine("Added" + _entity.Name);
                            }
                            else//If no corrseponding surface was found, the state machine is corrupted. Outputs any known data
                            {
                                // The enemy is skipped and only a log line marks it.
                                System.Console.Out.WriteLine("Error loading patrol/zone(" + _message + ") data for " + _name);
                                System.Console.Out.WriteLine("Match: " + _match.ToString());
                            }
                        }
                        else //if no corresponding patrol path is found
                        {
                            //Find corrseponding surface
                            foreach (Rectangle _r in _list)
                            {
                                // Without a patrol length, the spawn may be up to 100 above the
                                // top but only up to 50 below it.
                                if (_entity.Position.X > _r.X - (_r.Width / 2) && _entity.Position.X < _r.X + (_r.Width / 2) && _entity.Position.Y < _r.Y + 50 && _entity.Position.Y > _r.Y - 100)
                                {
                                    _match = _r;
                                    _message = "match bad";
                                    break;
                                }
                            }

                            //if corresponding surface was found
                            if (_match.Width > 0)
                            {
                                //Sets up the enemies paths
                                    _patrolSurface = new Rectangle(_match.X - (_match.Width / 2) + 40, _match.Y - 25, _match.Width - 80, 25);
                                    _enemyZone = new Rectangle(_match.X - (_match.Width / 2) + 40, _match.Y - 250, _match.Width - 80, 300);

                                //Sets up the enemy with the relevent dimensions.
                                    if (_entity.Name == "Light Ninja") { _enemyManager.AddLightNinja(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Poleaxe") { _enemyManager.AddPoleaxe(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Spear") { _enemyManager.AddSpear(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Ranger") { _enemyManager.AddRanger(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Archer") { _enemyManager.AddArcher(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Elite") { _enemyManager.AddElite(_spawnPos, _patrolSurface, _enemyZone, _name, _physicsManager); }
                                    else if (_entity.Name == "Skull") { _enemyManager.AddSkull(_spawnPos, _name, _patrolSurface, _physicsManager); }

                                //Outputs diagnostic data
                                System.Console.WriteLine("Added " + _entity.Name);
                            }
                            else//If no corrseponding surface was found, the state machine is corrupted.  Outputs any known data
                            {
                                System.Console.Out.WriteLine("Error loading patrol/zone(" + _message + ") data for " + _name);
                                System.Console.Out.WriteLine("Match: " + _match.ToString());
                            }
                        }

                    }
                    else if (_entity.Name == "Skeleton")
                    {
                        //Finds and adds corresponding surface
                        foreach (Rectangle _r in _list)
                        {
                            // Skeletons use the same surface search and window as enemies without
                            // a patrol length.
                            if (_entity.Position.X > _r.X - (_r.Width / 2) && _entity.Position.X < _r.X + (_r.Width / 2) && _entity.Position.Y < _r.Y + 50 && _entity.Position.Y > _r.Y - 100)
                            {
                                _match = _r;
                                _message = "match bad";
                                break;
                            }
                        }

                        if (_match.Width > 0)
                        {
                            //Sets up patrol zone, makes it so it always activates when player is above it too.
                            _skullArea = new Rectangle(_match.X - (_match.Width / 2) + 40, _match.Y - 250, _match.Width - 80, 300);
                            
                            //Adds skeleton
                            _enemyManager.AddSkeleton(_entity.Position, _skullArea, _entity.Name, _physicsManager);
                        }
                        else
                        {
                            System.Console.Out.WriteLine("Error loading patrol/zone(" + _message + ") data for " + _entity.Name);
                            System.Console.Out.WriteLine("Match: " + _match.ToString());
                        }
                    }
                    
                    //Simple update
                        DebugSystem.Instance.DebugCommandUI.Echo("Added: " + _entity.Name + " - "  + _enemyManager.Enemies.Count.ToString());
                }
            }
            #endregion
        #endregion

        #region Updating
            /// <summary>
            /// Ends the medal display on a Jump press; Update applies the same check in its own
            /// medal branch.
            /// </summary>
            public void UpdateShowMedal()
            {
                //Checks to see if I should be showing the medal
                    if (_showingMedal && InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
                    {
                        _showingMedal = false;
                    }
            }

            /// <summary>
            /// Each frame, the fade, the effect triggers and the animations update before any state
            /// branch runs. Exactly one state branch then runs. The Pause toggle and the music
            /// guard run last, whatever branch ran. Normal play needs the game not paused, the
            /// guide closed and neither end timer expired. So after game over, the world keeps
            /// running until the game-over timer expires.
            /// </summary>
            public override void Update(GameTime gameTime)
            {
                //Fade stuffs
                    _fadeIn.Update(gameTime.ElapsedGameTime.Milliseconds);
                    // The fade timer was updated just above, so it may stop during this frame.
                    if (_fadeIn.Running)
                    {
                        // Opacity falls by 1 a second whatever the frame time: a 16 ms frame
                        // removes 0.016.
                        _flashOpac -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                        // The alpha comes from _flashOpac; Draw uses a non-premultiplied batch for
                        // this overlay.
                        _fadeInSprite.Tint = new Color(255, 255, 255, _flashOpac);
                    }

                //Accepts inputs for the new Player Events
                    if (Game.SHOWBREATH)
                    {
                        // Other code raises these Game flags with a position. Each one restarts
                        // its effect at frame 0 at that position, and clearing the flag makes each
                        // request play once.
                        _deathBreath.CurrentFrame = 0;
                        _deathBreath.Position = Game.SHOWBREATHLOC;
                        Game.SHOWBREATH = false;
                        System.Console.WriteLine("doing thing");
                    }

                    if (Game.SHOWHIT)
                    {
                        _hitEffect.CurrentFrame = 0;
                        _hitEffect.Position = Game.SHOWHITLOC;
                        Game.SHOWHIT = false;
                    }

                    if (Game.SHOWBLOCK)
                    {
                        _blockEffect.CurrentFrame = 0;
                        _blockEffect.Position = Game.SHOWBLOCKLOC;
                        Game.SHOWBLOCK = false;
                    }

                //Updates the animations
                    _deathBreath.Update(gameTime.ElapsedGameTime.Milliseconds);
                    // Effects and the old man animate before the state branches, so they keep
                    // moving during pause, game over and the medal scroll.
                    _blockEffect.Update(gameTime.ElapsedGameTime.Milliseconds);
                    _hitEffect.Update(gameTime.ElapsedGameTime.Milliseconds);
                    _oldMan.Update(gameTime.ElapsedGameTime.Milliseconds);
                //Starts the music
                    if (_firstRun)
                    {
                        // On the first frame after Load or Reload, music that is playing is
                        // paused; the normal play branch resumes it when music is on.
                        if (Game.MUSIC && _levelMusic.IsPlaying)
                        {
                            _levelMusic.Pause();
                        }

                        _firstRun = false;
                    }



                // Branch order sets priority: medal scroll, then normal play, then the level-win
                // screen after its timer, then game over, and last the pause menu, which is
                // reached while paused or while the guide is visible.
                if (_showingMedal)
                {
                    //Checks to see if I should be showing the medal
                    if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
                    {
                        _showingMedal = false;
                    }
                }
                else if (!_paused && !_gameOverTimer.Expired && !_levelWinTimer.Expired && !Game.GUIDEVIS)//normal updating
                {
                    // The prompt is hidden first each frame. Being near the old man or a usable
                    // switch then shows it again.
                    _prompt.Tint = new Color(0, 0, 0, 0);
                    _prompt.Position = Vector2.One * -100000000;

                    // The player must be within 50 of the old man on both axes for the prompt to
                    // appear.
                    if (PlayerOne.Position.X > _oldMan.Position.X - 50 && PlayerOne.Position.X < _oldMan.Position.X + 50
                        && PlayerOne.Position.Y > _oldMan.Position.Y - 50 && PlayerOne.Position.Y < _oldMan.Position.Y + 50)
                    {
                        _prompt.Position = new Vector2(_oldMan.Position.X, _oldMan.Position.Y - 50);
                        _prompt.Tint = Color.White;
                        // Level 0 has no medal, so it has no scroll to show.
                        if (Game.CURRENT_LEVEL > 0 && InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.Pressed)
                        {
                            _showingMedal = true;
                        }
                    }


                    #region Checking Compass
                        // The compass picks one of eight directions in 45-step values. Within 200
                        // vertically it points to the side (90 or 270). Otherwise it uses 180 or 0
                        // when within 400 horizontally, and the diagonals when farther out. An
                        // objective 300 to the right and 500 below gives 180.
                        float _rotAmount = 0;
                        if (_objectiveLoc.Y > PlayerOne.Position.Y - 200 && _objectiveLoc.Y < PlayerOne.Position.Y + 200)
                        {
                            if (_objectiveLoc.X > PlayerOne.Position.X)
                            {
                                _rotAmount = 90;
                            }
                            else
                            {
                                _rotAmount = 270;
                            }
                        }
                        else if (_objectiveLoc.Y > PlayerOne.Position.Y)
                        {
                            if (_objectiveLoc.X > PlayerOne.Position.X - 400 && _objectiveLoc.X < PlayerOne.Position.X + 400)
                            {
                                _rotAmount = 180;
                            }
                            else if (_objectiveLoc.X > PlayerOne.Position.X)
                            {
                                _rotAmount = 135;
                            }
                            else
                            {
                                _rotAmount = 225;
                            }
                        }
                        else
                        {
                            if (_objectiveLoc.X > PlayerOne.Position.X - 400 && _objectiveLoc.X < PlayerOne.Position.X + 400)
                            {
                                _rotAmount = 0;
                            }
                            else if (_objectiveLoc.X < PlayerOne.Position.X)
                            {
                                _rotAmount = 315;
                            }
                            else
                            {
                                _rotAmount = 45;
                            }
                        }
                        _compass.Rotation = _rotAmount;
                        _compass.Position = (PlayerOne.Position); 
                    #endregion
                    //Unpauses the game
                    if (Game.MUSIC && _levelMusic.IsPaused && !_gameOver)
                    {
                        _levelMusic.Resume();
                    }

                    // The base level update runs after the compass and before the bounds, healing
                    // and trap checks below.
                    base.Update(gameTime);


                    //Checks to see if the player has stepped out of bounds
                    if (PlayerOne.OutBounds(LevelBounds))
                    {
                        // Health 0 causes game over later in this same frame.
                        PlayerOne.Health = 0;
                    }

                    //Heals the player when an enemy is killed
                    if (_enemyManager.EnemyCount < _lastEnemyCount)
                    {
                        // Any fall in the manager's enemy count since the last frame restores full
                        // health of 3. _lastEnemyCount starts at 0, so the first frame never
                        // heals.
                        PlayerOne.Health = 3;
                    }
                    _lastEnemyCount = _enemyManager.EnemyCount;
                
                    //Does shadows
                        _doShadows();
                        

                    //Updates spikes
                        foreach (Spikes _hazard in Spikes)
                        {
                            // Spikes hurt only while the player falls or stands on the ground.
                            // After a hit, DisableTemp stops the same spikes from hitting on the
                            // next frames.
                            _hazard.Update(gameTime.ElapsedGameTime.Milliseconds);
                            if (PlayerOne.MoveSpeed.Y > 0 || PlayerOne.OnGround)
                            {
                                if (_hazard.Active && _hazard.CanHurt && PlayerOne.Position.X > _hazard.DamageArea.Left && PlayerOne.Position.X < _hazard.DamageArea.Right
                                    && PlayerOne.Position.Y + 15 > _hazard.DamageArea.Top && PlayerOne.Position.Y + 15 < _hazard.DamageArea.Bottom)
                                {
                                    PlayerOne.SpikeDamage();
                                    _hazard.DisableTemp();
                                }
                            }
                        }
                    //Updtes axes
                        foreach (SwingAxe _axe in SwingAxes)
                        {
                            // Axes hurt whenever they are Active and CanHurt; the hit direction
                            // comes from the axe's Flip.
                            _axe.Update(gameTime.ElapsedGameTime.Milliseconds);
                            if (_axe.Active && _axe.CanHurt && PlayerOne.Position.X > _axe.DamageArea.Left && PlayerOne.Position.X < _axe.DamageArea.Right
                                && PlayerOne.Position.Y + 15 > _axe.DamageArea.Top && PlayerOne.Position.Y + 15 < _axe.DamageArea.Bottom)
                            {
                                PlayerOne.AxeDamage(_axe.Flip);
                            }
                        }
                    //Trap updates
                        foreach (BearTrap _trap in BearTraps)
                        {
                            // A trap hurts once and is then Snapped until Reset; the
                            // fall-or-ground rule is the same as for spikes.
                            _trap.Update(gameTime.ElapsedGameTime.Milliseconds);
                            if (PlayerOne.MoveSpeed.Y > 0 || PlayerOne.OnGround)
                            {
                                if (!_trap.Snapped && PlayerOne.Position.X > _trap.DamageArea.Left && PlayerOne.Position.X < _trap.DamageArea.Right 
                                    && PlayerOne.Position.Y + 15 > _trap.DamageArea.Top && PlayerOne.Position.Y + 15 < _trap.DamageArea.Bottom)
                                {
                                    PlayerOne.BearTrapDamage();
                                    _trap.SetOff();
                                }
                            }
                        }
                    //Switch updates
                        foreach (SpikeSwitch _switch in SpikeSwitches)
                        {
                            // A switch shows the prompt only while its linked spikes are On, and
                            // pressing Use toggles it.
                            _switch.Update(gameTime.ElapsedGameTime.Milliseconds);
                            if (PlayerOne.Position.X > _switch.DamageArea.Left && PlayerOne.Position.X < _switch.DamageArea.Right
                                    && PlayerOne.Position.Y + 15 > _switch.DamageArea.Top && PlayerOne.Position.Y + 15 < _switch.DamageArea.Bottom && _switch.Spikes.On)
                            {
                                _prompt.Position = new Vector2(_switch.DamageArea.X + 25, _switch.DamageArea.Y - 10);
                                _prompt.Tint = Color.White;
                                if (PlayerOne.Using)
                                {
                                    _switch.Toggle();
                                }
                            }
                        }

                    //Updated holdables
                        DebugSystem.Instance.TimeRuler.BeginMark("Holdables", Color.Red);
                        // Holdables are scanned only while the player holds nothing in hand. The
                        // last nearby holdable in the list becomes MyHoldable. A holdable the
                        // player has moved away from is cleared.
                        if (PlayerOne.MyHoldable == null || (PlayerOne.MyHoldable != null && !PlayerOne.MyHoldable.InHand))
                        {
                            for (int item = 0; item < _holdables.Count; item++)
                            {
                                // Any disabled holdable is enabled again before its update, so the
                                // Enabled test below always passes.
                                if (!_holdables[item].Enabled) 
                                {
                                    _holdables[item].Enabled = true;
                                }
                                if (_holdables[item].Enabled)
                                {
                                    _holdables[item].Update(gameTime.ElapsedGameTime.Milliseconds);
                                    _holdables[item].OutOfBounds(LevelBounds);
                                    if (_holdables[item].PlayerNear(PlayerOne.Position))
                                    {
                                        PlayerOne.MyHoldable = _holdables[item];
                                    }
                                    else if (_holdables[item].Equals(PlayerOne.MyHoldable))
                                    {
                                        PlayerOne.MyHoldable = null;
                                    }
                                }
                            }
                        }
                        // Closes the profiler mark opened before the holdable scan.
                        DebugSystem.Instance.TimeRuler.EndMark("Holdables");

                    //Updates the audio
                        AudioManager.Instance.ListenerPosition = new Vector3(gameCam.Position.X + 640, gameCam.Position.Y + 360, 750);
                    //Updates the player

                       _levelWinTimer.Update(gameTime.ElapsedGameTime.Milliseconds);
                       // The end timers run only in this branch; the game-over branch below starts
                       // its timer if play stopped before it could.
                       _gameOverTimer.Update(gameTime.ElapsedGameTime.Milliseconds);

                        // The player update gets the projectile manager so the player's attacks
                        // can create projectiles.
                        PlayerOne.Update(gameTime.ElapsedGameTime.Milliseconds, _projectileManager);
                    //Updates the enemies
                        _enemyManager.Update(gameTime.ElapsedGameTime.Milliseconds, LevelBounds, _surfaces, _projectileManager.Projectiles, PlayerOne, gameCam.CurrentViewArea, _projectileManager);
                        
                    //Updates the projectile manager
                        _projectileManager.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

                    //Makes sure the camera follows.
                        if (PlayerOne.Health > 0) { gameCam.Follow(PlayerOne.Position); }
                        // Projectile bounds track the camera position with the same 1280 by 720
                        // extent as the fade sprite.
                        _projectileManager.Bounds = new Rectangle((int)gameCam.Position.X, (int)gameCam.Position.Y, 1280, 720);
                    //Checks for game over.
                        if (PlayerOne.Health <= 0) 
                        { 
                            // The flag is set once health reaches 0; nothing in this method clears
                            // it, and Reload resets it.
                            _gameOver = true; 
                        }

                        //Starts timer.
                        if (_gameOver && !_gameOverTimer.Running && !_gameOverTimer.Expired) { if (Game.MUSIC) { _levelMusic.Pause(); } _gameOverTimer.Start(); }
                        // Each end timer starts once, because running or expired timers are
                        // skipped, and the music pauses as it starts.
                        if (_levelWin && !_levelWinTimer.Running && !_levelWinTimer.Expired) { if (Game.MUSIC) { _levelMusic.Pause(); } _levelWinTimer.Start(); }
                }
                else if (_levelWinTimer.Expired)
                {
                    // When the medal can still be claimed, the first Jump marks it as earned and
                    // locks it again, and a later Jump then leaves the level. Level 0 and earned
                    // medals skip straight to the exit on Jump.
                    if (Game.CURRENT_LEVEL > 0 && !medalLocked && !Game.MEDAL_GOT[Game.CURRENT_LEVEL - 1])
                    {
                        if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
                        {
                            Game.MEDAL_GOT[Game.CURRENT_LEVEL - 1] = true;
                            medalLocked = true;
                        }
                    }
                    else if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
                    {
                        if (Game.MUSIC) { _levelMusic.Pause(); }
                        GetMeOut = true;
                        // LEVEL_COMPLETE is indexed by CURRENT_LEVEL directly, while MEDAL_GOT
                        // uses CURRENT_LEVEL - 1. The save follows, so completion and any medal
                        // just claimed are stored.
                        Game.LEVEL_COMPLETE[Game.CURRENT_LEVEL] = true;
                        Game.Save();

                        // These Game flags and GetMeOut are left for the code that owns the level
                        // to act on.
                        Game.SKIPMENU = true;
                        Game.INCLEVEL = true;

                    }
                }
                else if (_gameOver)
                {
                    // Starts the game-over timer if the normal branch could not, for example when
                    // the game was paused on the frame health reached 0.
                    if (!_gameOverTimer.Running && !_gameOverTimer.Expired) { if (Game.MUSIC) { _levelMusic.Pause(); } _gameOverTimer.Start(); }
                    if (_gameOverTimer.Expired)
                    {
                        // After the timer expires, Jump asks for a restart and Block asks to
                        // leave. Both flags can be set on the same frame.
                        if (InputManager.Instance.CheckButtonState("Jump", Game.PINDEX) == eKeyState.Pressed)
                        {
                            RestartThis = true;
                        }
                        if (InputManager.Instance.CheckButtonState("Block", Game.PINDEX) == eKeyState.Pressed)
                        {
                            GetMeOut = true;
                        }
                    }
                }
                else
                {
                    // Pause menu: Block resumes play and music, and Use leaves the level.
                    if (InputManager.Instance.CheckButtonState("Block", Game.PINDEX) == eKeyState.Pressed)
                    {
                        if (Game.MUSIC) { _levelMusic.Resume(); }
                        _paused = false;
                    }
                    if (InputManager.Instance.CheckButtonState("Use", Game.PINDEX) == eKeyState.Pressed)
                    {
                        GetMeOut = true;
                        if (Game.MUSIC) { _levelMusic.Pause(); }
                        
                    }
                }

                // Pause toggles after whichever branch ran, so a press on the same frame as Block
                // in the pause menu resumes there first and then pauses again here.
                if (InputManager.Instance.CheckButtonState("Pause", Game.PINDEX) == eKeyState.Pressed)
                {
                    if (_paused)
                    {
                        if (Game.MUSIC) { _levelMusic.Resume(); }
                        _paused = false;
                    }
                    else
                    {
                        if (Game.MUSIC) { _levelMusic.Pause(); }
                        _paused = true;
                    }
                }

                // Runs last each frame, so music stays paused whenever music is off or the guide
                // is visible, whatever earlier code resumed.
                if (!Game.MUSIC || Game.GUIDEVIS)
                {
                    if (_levelMusic.IsPlaying)
                    {
                        _levelMusic.Pause();
                    }
                }
            
            }
        #endregion
            
        #region Drawing
            //Draws the level
            public override void Draw(SpriteBatch _sb)
            {
                // The base level draws the camera layers first; the HUD and overlays then use
                // their own batches in screen space.
                base.Draw(_sb);

                _sb.Begin();
                // The HUD is drawn only in normal play, with no pause, game over, level win or
                // guide.
                if (!_paused && !_gameOver && !_levelWin && _drawHUD && !Game.GUIDEVIS)
                {

                    //Draws hearts
                        for (int _hearts = 0; _hearts < PlayerOne.Health && _hearts < 3; _hearts++)
                        {
                            // Full hearts for health up to 3, then empty ones to fill three slots
                            // 40 apart. Health 1 gives a full heart at x 130 and empty hearts at
                            // 170 and 210.
                            _heartFull.Draw(_sb, new Vector2(130 + (40 * _hearts), 75));
                        }
                        for (int _hearts = PlayerOne.Health; _hearts < 3; _hearts++)
                        {
                            _heartEmpty.Draw(_sb, new Vector2(130 + (40 * _hearts), 75));
                        }

                    //Draws energy meter
                        //Dulls the meter if it is near the end.
                        if (PlayerOne.EnergyRemaining < 50)
                        {
                            // The fill is drawn with alpha 100 when the player has under 50 energy
                            // left.
                            _energyMeter.Tint = new Color(255, 255, 255, 100);
                        }
                        else
                        {
                            _energyMeter.Tint = new Color(255, 255, 255, 255);
                        }
                        _energyMeterBG.Draw(_sb, new Vector2(83, 100));
                        //Draws on top the energy remaining.
                        _energyMeter.Source = new Rectangle(0, 20, (int)(1.67f * PlayerOne.EnergyRemaining), 20);
                        // The fill's source width is 1.67 per point of energy, so 100 shows the
                        // full 167 pixels and 50 shows 83.
                        _energyMeter.Draw(_sb, new Vector2(83, 100));

                    //Draw Compass
                        if (PlayerOne.Compass)
                        {
                            // Drawn at a fixed screen point only when the player's Compass flag is
                            // set; its rotation comes from Update.
                            _compass.Draw(_sb, new Vector2(640, 180));
                        }
                }

                // The pause screen also covers the guide, matching the state branch Update enters
                // then.
                if (_paused || Game.GUIDEVIS)
                {
                    _pauseScreen.Draw(_sb, new Vector2(640, 360));
                }
                // The game-over screen waits for its timer, the same moment Update starts
                // accepting restart or exit.
                if (_gameOverTimer.Expired && _gameOver)
                {
                    _gameOverScreen.Draw(_sb, new Vector2(640, 360));
                }
                if (_levelWin && _levelWinTimer.Expired)
                {
                    // While the medal is claimable, the scroll shows the unlock text, end header
                    // and medal image instead of the level-complete screen. Vertical offsets are
                    // measured from the scroll's top edge, at 360 minus half its height.
                    if (!medalLocked && Game.CURRENT_LEVEL > 0 && !Game.MEDAL_GOT[Game.CURRENT_LEVEL - 1])
                    {
                        _scrollBG.Draw(_sb, new Vector2(640, 360));
                        _medalUnlock.Draw(_sb, new Vector2(640, 360 - (_scrollBG.Source.Height / 2) + _headerTextStart.Source.Height + 90));
                        _headerTextEnd.Draw(_sb, new Vector2(640, 360 - (_scrollBG.Source.Height / 2) + 120));

                        _medalImg.Draw(_sb, new Vector2(640, 360 - (_scrollBG.Source.Height / 2) + _headerTextStart.Source.Height + _medalName.Source.Height + 130));
                    }
                    else
                    {
                        _levelWinScreen.Draw(_sb, new Vector2(640, 360));
                    }
                }

                // The old man's scroll shows the medal name and description, stacked beneath the
                // start header.
                if (_showingMedal)
                {
                    _scrollBG.Draw(_sb, new Vector2(640, 360));
                    _headerTextStart.Draw(_sb, new Vector2(640, 360 - (_scrollBG.Source.Height / 2) + 120));
                    _medalName.Draw(_sb, new Vector2(640, 360 - (_scrollBG.Source.Height / 2) + _headerTextStart.Source.Height + 110));
                    _medalDesc.Draw(_sb, new Vector2(640, 360 - (_scrollBG.Source.Height / 2) + _headerTextStart.Source.Height + _medalName.Source.Height + 150));

                }
            

                _sb.End();
                // A second batch in non-premultiplied blending so the overlay's alpha fades it; it
                // is drawn only while the fade timer runs.
                _sb.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);//Fades in
                if (_fadeIn.Running)
                {
                    _fadeInSprite.Draw(_sb, Vector2.Zero);
                }
                _sb.End();

            }
        #endregion

        #region Comparers
            /// <summary>
            /// Sort order for surface merging: ascending X, then ascending Y as a tie-break.
            /// </summary>
            private static int CompareByPosition(Rectangle a, Rectangle b)
            {
                //Sorts by X axis Value
                int _compare = a.X.CompareTo(b.X);
                // Left X decides the order. Y breaks ties only when two rectangles in one height
                // band share an X.
                if (_compare != 0) return _compare;

                //Sorts by y axis value
                return a.Y.CompareTo(b.Y);
            }
        #endregion
    }
}
