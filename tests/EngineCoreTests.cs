/*
 * Checks the engine pieces the game builds on, using small hand-made inputs instead of a running
 * game. The state test drives a Stage through two fake states. Both log every call into one shared
 * list, so a tick's calls read as one string. The input test feeds hand-built GamePadState values
 * frame by frame, and the timer test steps a Timer and a TimerManager by explicit amounts. The
 * console test types characters one at a time. The texture test sits in its own class because it
 * needs a real graphics device.
 */
using System.Collections.Generic;
using Kapow;
using Kapow.GameDebugTools;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// The engine core's rules: state flow, input edges, timers and the debug console.
    /// </summary>
    public class EngineCoreTests
    {
        /// <summary>
        /// Returns what MainMenuState returns: Enter Continue, During Stay until done, Exit Continue.
        /// </summary>
        class MenuLike : State
        {
            /// <summary>
            /// Shared with the other fake state, so one list records the order of calls across both
            /// states.
            /// </summary>
            public List<string> Log;
            /// <summary>
            /// Set by the test to let During finish; Enter clears it, so each new visit to the menu
            /// waits again.
            /// </summary>
            public bool Done;
            public override StateAction Enter(GameTime gameTime) { Log.Add("menu.Enter"); Done = false; return StateAction.Continue; }
            public override StateAction During(GameTime gameTime) { Log.Add("menu.During"); return Done ? StateAction.Continue : StateAction.Stay; }
            public override StateAction Exit(GameTime gameTime) { Log.Add("menu.Exit"); return StateAction.Continue; }
            public override void Draw(SpriteBatch batch, Stage stage) { Log.Add("menu.Draw"); }
        }

        /// <summary>
        /// Returns what GamePlayState returns: Enter Pause, During Continue while playing and
        /// Pause once the level is finished, Exit Pause.
        /// </summary>
        class LevelLike : State
        {
            public List<string> Log;
            /// <summary>
            /// Set by the test to end the level; Enter clears it, like the menu's flag.
            /// </summary>
            public bool Finished;
            public override StateAction Enter(GameTime gameTime) { Log.Add("level.Enter"); Finished = false; return StateAction.Pause; }
            public override StateAction During(GameTime gameTime) { Log.Add("level.During"); return Finished ? StateAction.Pause : StateAction.Continue; }
            public override StateAction Exit(GameTime gameTime) { Log.Add("level.Exit"); return StateAction.Pause; }
            public override void Draw(SpriteBatch batch, Stage stage) { Log.Add("level.Draw"); }
        }

        [Fact]
        public void StagesGoFromMenuToLevelAndBackToMenu()
        {
            List<string> log = new List<string>();
            MenuLike menu = new MenuLike { Log = log };
            LevelLike level = new LevelLike { Log = log };
            Stage stage = new Stage();
            // The final assertion relies on looping: after the level, the stage comes back to the
            // first state added.
            stage.SetLooped(true);
            stage.AddState(menu);
            stage.AddState(level);

            // One frame: an Update then a Draw, returning the calls logged in that frame. The null
            // batch is harmless because neither fake Draw touches it.
            string Tick()
            {
                log.Clear();
                stage.Update(new GameTime());
                stage.Draw(null);
                return string.Join(" ", log);
            }

            // Enter answering Continue lets During run in the same update, and During answering
            // Stay keeps the menu current.
            Assert.Equal("menu.Enter menu.During menu.Draw", Tick());
            Assert.Equal("menu.During menu.Draw", Tick());
            menu.Done = true;
            // During's Continue runs Exit in the same update, yet this tick still draws the menu;
            // the level only starts on the next tick.
            Assert.Equal("menu.During menu.Exit menu.Draw", Tick());
            // The level's Enter answers Pause, so its During waits for the next tick.
            Assert.Equal("level.Enter level.Draw", Tick());
            // Playing: During runs on every tick, its Exit hands back to During.
            Assert.Equal("level.During level.Exit level.Draw", Tick());
            Assert.Equal("level.During level.Exit level.Draw", Tick());
            level.Finished = true;
            // During answering Pause ends the tick without an Exit call.
            Assert.Equal("level.During level.Draw", Tick());
            // The level is left without its Exit ever being logged, and the menu starts over from
            // Enter.
            Assert.Equal("menu.Enter menu.During menu.Draw", Tick());
        }

        [Fact]
        public void ButtonPressReadsPressedThenHeldThenDownUntilReleased()
        {
            InputManager input = new InputManager();
            input.AssignGamePadButton("Jump", Buttons.A, PlayerIndex.One);
            input.AssignGamePadButton("Select", Buttons.A, PlayerIndex.One);
            input.AssignGamePadButton("Left", Buttons.X, PlayerIndex.One);
            input.AssignGamePadButton("Left", Buttons.LeftThumbstickLeft, PlayerIndex.One);
            // X is held too, so "Left" reading Up shows that it no longer follows X.
            GamePadState aDown = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A | Buttons.X);
            // The stick pushed fully left with no buttons down, which also lets go of A.
            GamePadState stickLeft = new GamePadState(new Vector2(-1, 0), Vector2.Zero, 0, 0, (Buttons)0);

            // One frame each: the first down frame reads Pressed, the second Held, and later ones
            // Down.
            eKeyState[] expected = { eKeyState.Pressed, eKeyState.Held, eKeyState.Down, eKeyState.Down };
            foreach (eKeyState state in expected)
            {
                input.Update(PlayerIndex.One, aDown);
                Assert.Equal(state, input.CheckButtonState("Jump", PlayerIndex.One));
                // Two names on one button read the same; a tap is only the first frame.
                Assert.Equal(state, input.CheckButtonState("Select", PlayerIndex.One));
                Assert.Equal(state == eKeyState.Pressed, input.CheckButtonState("Select", PlayerIndex.One) == eKeyState.Tapped);
                // "Left" was rebound from X to the stick, and other players have no bindings.
                Assert.Equal(eKeyState.Up, input.CheckButtonState("Left", PlayerIndex.One));
                Assert.Equal(eKeyState.Up, input.CheckButtonState("Jump", PlayerIndex.Two));
                Assert.Equal(eKeyState.Up, input.CheckButtonState("Unbound", PlayerIndex.One));
            }

            // Letting A go reads Up at once, while the stick's first frame reads Pressed for
            // "Left".
            input.Update(PlayerIndex.One, stickLeft);
            Assert.Equal(eKeyState.Up, input.CheckButtonState("Jump", PlayerIndex.One));
            Assert.Equal(eKeyState.Pressed, input.CheckButtonState("Left", PlayerIndex.One));
            Assert.Equal(new Vector2(-1, 0), input.CheckLeftStick(PlayerIndex.One));
            // After one released frame, a new press reads Tapped, the reading that goes with a
            // first frame.
            input.Update(PlayerIndex.One, aDown);
            Assert.Equal(eKeyState.Tapped, input.CheckButtonState("Jump", PlayerIndex.One));
        }

        [Fact]
        public void TimersExpireOnlyAfterStartAndResetClearsWithoutStarting()
        {
            // Built with false as its third argument, the timer ignores updates until Start.
            Timer timer = new Timer("", 100, false);
            timer.Update(200);
            Assert.False(timer.Running || timer.Expired);

            timer.Start();
            timer.Update(60);
            Assert.True(timer.Running && !timer.Expired);
            // 60 plus 40 reaches the 100 exactly, which is enough to expire it, and expiring also
            // stops it.
            timer.Update(40);
            Assert.True(timer.Expired && !timer.Running);
            // Further updates leave it expired.
            timer.Update(10);
            Assert.True(timer.Expired);

            timer.Reset();
            timer.Update(200);
            Assert.False(timer.Running || timer.Expired);
            Assert.Equal(0f, timer.ElapsedTime);

            // Start while running restarts the count; Stop ends it without expiring.
            timer.Start();
            timer.Update(90);
            timer.Start();
            // Restarted at 90, so only these 20 count; without the restart the total of 110 would
            // have passed 100.
            timer.Update(20);
            Assert.True(timer.Running && !timer.Expired);
            timer.Stop();
            timer.Update(200);
            Assert.False(timer.Running || timer.Expired);

            // A managed timer also waits for Start: an update of twice its 50 does nothing before
            // it is started.
            TimerManager manager = new TimerManager();
            Timer managed = manager.AddTimer("", 50);
            manager.Update(100);
            Assert.False(managed.Expired);
            managed.Start();
            // The manager's Update reaches the timer, and exactly 50 expires it.
            manager.Update(50);
            Assert.True(managed.Expired);
        }

        [Fact]
        public void TypedCommandRunsWithItsArgumentsOnlyWhileTheConsoleIsOpen()
        {
            DebugCommandUI console = new DebugCommandUI();
            IList<string> received = null;
            // The handler stores the argument list, so null means the command never ran.
            console.RegisterCommand("togen", "Toggle enemy loading on/off", (host, command, arguments) => received = arguments);

            // Feeds text one character at a time, the way typed text input arrives.
            void Type(string text)
            {
                foreach (char character in text)
                {
                    console.OnTextInput(character);
                }
            }

            // The console is still closed, so the typed command and its Enter run nothing.
            Type("togen a\r");
            Assert.Null(received);
            // The tab opens the console, which stays open afterwards; an unregistered name runs
            // nothing.
            Type("\tnope\r");
            Assert.Null(received);
            // The doubled space yields no empty argument and the backspace removes the x, leaving
            // on and now.
            Type("togen on  nowx\b\r");
            Assert.Equal(new[] { "on", "now" }, received);
        }
    }

    /// <summary>
    /// Needs a graphics device: a bare MonoGame game run for one frame.
    /// </summary>
    [Collection("MonoGame")]
    public class EngineCoreGraphicsTests
    {
        [Fact]
        public void FirstTextureRegistrationOfANameWinsUntilNamesAreUnloaded()
        {
            // Running one frame of a bare game with a GraphicsDeviceManager gives AssetManager a
            // graphics device to load with.
            using (Microsoft.Xna.Framework.Game game = new Microsoft.Xna.Framework.Game())
            {
                new GraphicsDeviceManager(game);
                game.RunOneFrame();
                AssetManager assets = new AssetManager();
                assets.Initialize(game);

                assets.AddTexture("Content/EngineCore/first", "archer");
                Texture2D first = assets.GetTexture("archer");
                // Adding a second texture under a name already in use leaves the first texture in
                // place.
                assets.AddTexture("Content/EngineCore/second", "archer");
                Assert.Same(first, assets.GetTexture("archer"));

                // Unloading frees the names; a width of 2 shows that the second file is the one
                // loaded now.
                assets.UnloadAllTextures();
                assets.AddTexture("Content/EngineCore/second", "archer");
                Assert.Equal(2, assets.GetTexture("archer").Width);
                // Unloading does not dispose textures handed out earlier.
                Assert.False(first.IsDisposed);
                // BlankTexture hands back the same texture on each call.
                Assert.Same(assets.BlankTexture(), assets.BlankTexture());
            }
        }
    }
}
