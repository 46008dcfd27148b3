/*
 * Holds the game's process-wide state and save data. Public static flags let menus, levels and
 * objects share settings, progress and per-frame markers such as SHOWHIT without holding a Game
 * reference. The constructor registers the menu and gameplay states and allocates the
 * thirteen-slot progress arrays. Initialize then creates the storage device and registers the
 * debug commands. Save, Load and Delete are static and work through the static saveDevice, so they
 * depend on Initialize having run. Save writes exactly the line order that Load reads back, and
 * Update closes the game once EXIT is set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using EasyStorage;
using Kapow.GameDebugTools;

namespace Soldier
{
    public class Game : KapowGame
    {
        #region Vars

        public static string LEVELFILE = "spectre_boss";

        /// <summary>
        /// Any code can set this to close the game; Update checks it after the base update and
        /// calls Exit.
        /// </summary>
        public static bool EXIT = false;
        /// <summary>
        /// Static alias of sharedSaveDevice, assigned in Initialize so the static Save, Load and
        /// Delete can reach it; before that it is null and those methods would throw.
        /// </summary>
        static IAsyncSaveDevice saveDevice;
        SharedSaveDevice sharedSaveDevice;

        /// <summary>
        /// Controller whose profile ShowMarket opens the marketplace for; this class never assigns
        /// it.
        /// </summary>
        public static PlayerIndex PINDEX;

        public static bool NOENEMIES = false;    //Used for unit testing

        public static int CURRENT_LEVEL = 0;
        public static bool NOVARIATION = false;
        public static bool HELBEARD = false;
        public static bool SOLDIER = false;
        public static string CHAR = "Ninja";

        // Whether or not to play music
        public static bool MUSIC = true;
        public static bool SHOWNSPLASH = false;
        public static bool SKIPMENU = false;

        // Level Flags
        public static bool[] LEVEL_COMPLETE;
        /// <summary>
        /// Both progress arrays are allocated with thirteen entries in the constructor, not here,
        /// so reading them before a Game is constructed throws. Save writes exactly thirteen of
        /// each and Load reads exactly thirteen of each.
        /// </summary>
        public static bool[] MEDAL_GOT;

        #region Hits

        public static bool SHOWHIT = false;
        public static Vector2 SHOWHITLOC = Vector2.Zero;
        public static bool SHOWBLOCK = false;
        public static Vector2 SHOWBLOCKLOC = Vector2.Zero;
        public static bool SHOWBREATH = false;
        public static bool FLIPBREATH = false;
        public static Vector2 SHOWBREATHLOC = Vector2.Zero;

        #endregion

        static bool haveDevice = false;

        public static bool LOADED = false;

        public static bool SEENINTRO = false;

        public static bool SHOWEND = false;

        // To get AI attack levels working
        public static bool INCLEVEL = false;

        // Eventual Level Storage
        public static Dictionary<string, GameLevel> LEVELS = new Dictionary<string, GameLevel>();
        ContentManager PermContent;

        public static Sprite LOADSCREEN;
        public static Sprite LOADTEXT;
        private static Texture2D _loadimg;

        // Win Trophies
        public static bool checkNinjaAerial = false;
        public static bool checkSoldierAerial = false;
        public static bool checkVikingAerial = false;
        public static bool checkChargedAttack = false;
        public static bool checkProjectile = false;
        public static bool checkMelee = false;
        public static bool checkTrapDamage = false;
        public static int ghostCount = 0;

        // Medal Headers
        public static Rectangle[] MEDALHEADERS = new Rectangle[]
    {
        new Rectangle(0,0,310,50),
        new Rectangle(313,0,257,50),
        new Rectangle(574,0,304,50),
        new Rectangle(880,0,250,50),
        new Rectangle(1133,0,252,50),
        new Rectangle(1389,0,200,50),
        new Rectangle(0,50,258,51),
        new Rectangle(264,50,271,51),
        new Rectangle(536,50,234,51),
        new Rectangle(778,50,231,51),
        new Rectangle(1012,50,234,51),
        new Rectangle(1250,50,310,51)
    };

        // Medal Text
        public static Rectangle[] MEDALTEXT = new Rectangle[]
    {
        new Rectangle(0,100,380,85),
        new Rectangle(383,100,396,84),
        new Rectangle(778,100,397,85),
        new Rectangle(1175,100,447,84),
        new Rectangle(0,180,362,85),
        new Rectangle(362,180,309,85),
        new Rectangle(670,180,349,85),
        new Rectangle(1025,180,337,85),
        new Rectangle(1361,180,339,85),
        new Rectangle(0,265,472,85),
        new Rectangle(480,265,380,85),
        new Rectangle(876,265,444,85)
    };

        // MedalTitles
        public static Rectangle[] MEDALTITLES = new Rectangle[]
    {
        new Rectangle(0,350,251,38),
        new Rectangle(250,350,211,38),
        new Rectangle(464,350,246,38),
        new Rectangle(710,350,208,38),
        new Rectangle(918,350,211,38),
        new Rectangle(1128,350,161,38),
        new Rectangle(0,390,212,38),
        new Rectangle(215,390,226,38),
        new Rectangle(443,390,196,38),
        new Rectangle(638,390,189,38),
        new Rectangle(827,390,185,38),
        new Rectangle(1013,390,257,38)
    };

        #endregion

        #region Properties

        /// <summary>
        /// Both properties query Guide on every access, so they reflect the current overlay and
        /// trial state rather than a cached value; TRIAL blocks Save and Load.
        /// </summary>
        public static bool GUIDEVIS { get { return Guide.IsVisible; } }
        public static bool TRIAL { get { return Guide.IsTrialMode; } }
        bool TESTENDING = false;

        #endregion

        #region Utility

        /// <summary>
        /// Any exception from opening the marketplace, such as having no signed-in profile, becomes
        /// an error box instead of propagating. The box's single OK button needs nothing beyond
        /// closing it.
        /// </summary>
        public static void ShowMarket()
        {
            try
            {
                Guide.ShowMarketplace(PINDEX);
            }
            catch (Exception)
            {
                Guide.BeginShowMessageBox("Unable to purchase", "You must be signed into XBOX Live to purchase Katana Land",
                    new string[] { "OK" }, 0,
                    MessageBoxIcon.Error, confirmwarning, null);
            }
        }

        /// <summary>
        /// Completion callback that finishes the asynchronous message box begun in ShowMarket; the
        /// chosen button index it returns is ignored.
        /// </summary>
        static void confirmwarning(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }
        
        #endregion
        
        /// <summary>
        /// Registers the main menu before the gameplay state and fills both progress arrays with
        /// false. PermContent is built from the game's services without a root directory, so every
        /// asset path later given to it carries the Content/ prefix itself.
        /// </summary>
        public Game()
        {
            _clearColor = Color.White;

            KapowGame.GameStates.SetLooped(true);
            KapowGame.GameStates.AddState(new States.MainMenuState());
            KapowGame.GameStates.AddState(new States.GamePlayState());
            FPSDisplay.ShowFPS = false;

            Game.LEVEL_COMPLETE = new bool[13];
            Game.MEDAL_GOT = new bool[13];

            for (int i = 0; i < 13; i++)
            {
                Game.MEDAL_GOT[i] = false;
                Game.LEVEL_COMPLETE[i] = false;
            }

            PermContent = new ContentManager(Services);
        }

        protected override void Initialize()
        {
            // base.Initialize runs first and, in XNA, also calls LoadContent, so the load screen
            // sprites exist before the save device is created below.
            base.Initialize();

            // Create our save device from the Shared sample
            EasyStorageSettings.SetSupportedLanguages(Language.English);
            sharedSaveDevice = new SharedSaveDevice();
            Components.Add(sharedSaveDevice);

            saveDevice = sharedSaveDevice;

            // Cancelling the device picker is answered with Force, so the player cannot continue
            // without choosing storage.
            sharedSaveDevice.DeviceSelectorCanceled +=
                (s, e) => e.Response = SaveDeviceEventResponse.Force;

            // Automatically force the user to select a new device
            sharedSaveDevice.DeviceDisconnected +=
                (s, e) => e.Response = SaveDeviceEventResponse.Force;

            // Handlers run in subscription order, so on a disconnect this runs after the Force
            // response above and prompts for a device again.
            sharedSaveDevice.DeviceDisconnected += new EventHandler<SaveDeviceEventArgs>(sharedSaveDevice_DeviceDisconnected);

            // Asks for a device immediately so saveDevice can become ready before the first Save
            // or Load.
            sharedSaveDevice.PromptForDevice();

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            // A finished asynchronous save only writes a console line; nothing waits on it.
            saveDevice.SaveCompleted += new SaveCompletedEventHandler(saveDevice_SaveCompleted);

            // Debug commands
            DebugSystem.Instance.DebugCommandUI.RegisterCommand("togen", "Toggle enemy loading on/off", ToggleEnemies);
            DebugSystem.Instance.DebugCommandUI.RegisterCommand("showphys", "Print out number of physics bodies", ShowPhys);
        }

        void sharedSaveDevice_DeviceDisconnected(object sender, SaveDeviceEventArgs e)
        {
            sharedSaveDevice.PromptForDevice();
        }

        void saveDevice_SaveCompleted(object sender, FileActionCompletedEventArgs args)
        {
            Console.WriteLine("SaveCompleted!");
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            AudioManager.Instance.LoadAudioEngine(@"Content/Sound/Soldier.xgs");

            // Loaded through PermContent, the content manager created in the constructor, so the
            // texture stays loaded for the life of the game.
            _loadimg = PermContent.Load<Texture2D>("Content/Art/Menu Art/controls_bg");

            // Both sprites share the one texture: the screen takes the 1280×720 region at its
            // top-left, and the text takes a 420×71 strip starting at y 800, below that region.
            LOADSCREEN = new Sprite();
            LOADSCREEN.TheTexture = _loadimg;
            LOADSCREEN.Source = new Rectangle(0,0,1280,720);

            LOADTEXT = new Sprite();
            LOADTEXT.TheTexture = _loadimg;
            LOADTEXT.Source = new Rectangle(0, 800, 420, 71);
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Checked after base.Update so the states finish this frame's update before the game
            // exits.
            if (EXIT)
            {
                this.Exit();
            }

            haveDevice = true;

            if (TESTENDING)
            {
                SHOWEND = true;
                HELBEARD = true;
                SOLDIER = true;
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        void ToggleEnemies(IDebugCommandHost host, string command, IList<string> arguments)
        {
            // Flips NOENEMIES; the debug command's host, name and arguments are not used.
            if (NOENEMIES)
            {
                NOENEMIES = false;
            }
            else
            {
                NOENEMIES = true;
            }
        }

        void ShowPhys(IDebugCommandHost host, string command, IList<string> arguments)
        {
        }

        #region SaveLoad

        /// <summary>
        /// Writes 29 lines of True/False text: thirteen level flags, then MUSIC, SOLDIER and
        /// HELBEARD, then thirteen medal flags. Nothing is written when the device is not ready or
        /// the game runs as a trial. The write is asynchronous, so the file may not be complete
        /// when this returns.
        /// </summary>
        public static void Save()
        {
            if (saveDevice.IsReady && !TRIAL)
            {
                saveDevice.SaveAsync("Katana Land Save", "saves.sav", stream =>
                    {
                        // Disposing the writer flushes the buffered text into the stream before
                        // the save callback ends.
                        using (var writer = new StreamWriter(stream))
                        {
                            for (int i = 0; i < 13; i++)
                            {
                                writer.WriteLine(LEVEL_COMPLETE[i].ToString());
                            }

                            writer.WriteLine(MUSIC.ToString());

                            writer.WriteLine(SOLDIER.ToString());
                            writer.WriteLine(HELBEARD.ToString());

                            for (int i = 0; i < 13; i++)
                            {
                                writer.WriteLine(MEDAL_GOT[i].ToString());
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Reads the lines back in Save's order, with a separate try for each group, so an
        /// unreadable group gets its default without undoing earlier ones. If the file ends early,
        /// ReadLine returns null, Boolean.Parse throws and the catch applies the default. For
        /// example, a file holding only the thirteen level lines keeps those, then sets MUSIC to
        /// true and SOLDIER, HELBEARD and every medal to false. LOADED is set even when no file
        /// exists or the game is a trial.
        /// </summary>
        public static void Load()
        {
            if (saveDevice.FileExists("Katana Land Save", "saves.sav") && !TRIAL)
            {
                saveDevice.Load("Katana Land Save", "saves.sav", stream =>
                {
                    using (var reader = new StreamReader(stream))
                    {
                        try
                        {
                            for (int i = 0; i < 13; i++)
                            {
                                LEVEL_COMPLETE[i] = Boolean.Parse(reader.ReadLine());
                            }
                        }
                        catch (Exception)
                        {
                            // One bad line voids the whole group, including flags already parsed
                            // before it.
                            for (int i = 0; i < 13; i++)
                            {
                                LEVEL_COMPLETE[i] = false;
                            }
                        }

                        try
                        {
                            MUSIC = Boolean.Parse(reader.ReadLine());
                        }
                        catch (Exception)
                        {
                            MUSIC = true;
                        }

                        try
                        {
                            SOLDIER = Boolean.Parse(reader.ReadLine());
                        }
                        catch (Exception)
                        {
                            SOLDIER = false;
                        }

                        try
                        {
                            HELBEARD = Boolean.Parse(reader.ReadLine());
                        }
                        catch (Exception)
                        {
                            HELBEARD = false;
                        }

                        try
                        {
                            for (int i = 0; i < 13; i++)
                            {
                                MEDAL_GOT[i] = Boolean.Parse(reader.ReadLine());
                            }
                        }
                        catch (Exception)
                        {
                            for (int i = 0; i < 13; i++)
                            {
                                MEDAL_GOT[i] = false;
                            }
                        }
                    }
                });
            }

            Game.LOADED = true;
        }

        /// <summary>
        /// Removes the save file if it exists and returns medals, levels, intro, music and current
        /// level to their starting values. Unlike Save and Load, it runs even in trial mode.
        /// </summary>
        public static void Delete()
        {
            if (saveDevice.FileExists("Katana Land Save", "saves.sav"))
            {
                saveDevice.Delete("Katana Land Save", "saves.sav");
            }

            for (int i = 0; i < 13; i++)
            {
                Game.MEDAL_GOT[i] = false;
                Game.LEVEL_COMPLETE[i] = false;
            }

            Game.SEENINTRO = false;
            Game.MUSIC = true;
            Game.CURRENT_LEVEL = 0;
        }

        #endregion

    }
}
