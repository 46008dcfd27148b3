using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Stubs.Pad;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// Plays the real Soldier.Game as Program starts it (with the pad stand-in) under a script of
    /// steps, in a process of its own: MonoGame here cannot start a second game in one process.
    /// A test calls Play; in the test process Play runs the same test again in a child process and
    /// fails with the child's output when it fails. In the child Play runs the game and returns
    /// true, so the checks after it run there, on the game's own state.
    /// </summary>
    public class GameRun : GameComponent
    {
        private const string ChildVariable = "SOLDIER_TEST_CHILD";

        private readonly KeyboardPad _pad;
        private readonly Queue<Func<bool>> _steps = new Queue<Func<bool>>();
        private int _frames;
        private int _stepFrames;
        private int _maxFrames;
        private string _failure;

        private GameRun(Game game, KeyboardPad pad)
            : base(game)
        {
            _pad = pad;
        }

        /// <summary>Frames played so far.</summary>
        public int Frames { get { return _frames; } }

        /// <summary>
        /// Entry point of the child process: runs one test method, named by its type and method.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                Type type = typeof(GameRun).Assembly.GetType(args[0], true);
                type.GetMethod(args[1]).Invoke(Activator.CreateInstance(type), null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return 1;
            }
        }

        /// <summary>
        /// In the test process: runs the calling test in a child process and returns false. In the
        /// child: plays the game, with saves under a fresh folder, until the script's steps are done
        /// (then it exits the game), and returns true. A run past maxFrames fails, and so does a game
        /// that exits by itself while steps are left.
        /// </summary>
        public static bool Play(object test, Action<GameRun> script, int maxFrames = 60 * 120, [CallerMemberName] string method = "")
        {
            if (Environment.GetEnvironmentVariable(ChildVariable) == null)
            {
                RunChild(test.GetType().FullName, method);
                return false;
            }
            using (Game game = new Game())
            {
                KeyboardPad pad = new KeyboardPad(game);
                game.Components.Add(pad);
                GameRun run = new GameRun(game, pad);
                run._maxFrames = maxFrames;
                script(run);
                game.Components.Add(run);
                game.Run();
                Assert.True(run._failure == null, run._failure);
                Assert.True(run._steps.Count == 0, "The game exited with " + run._steps.Count + " script steps left");
            }
            return true;
        }

        private static void RunChild(string type, string method)
        {
            string saves = Path.Combine(Path.GetTempPath(), "soldier-test-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(typeof(GameRun).Assembly.Location);
            start.ArgumentList.Add(type);
            start.ArgumentList.Add(method);
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.Environment[ChildVariable] = "1";
            start.Environment["XDG_DATA_HOME"] = saves;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process child = Process.Start(start))
            {
                var error = child.StandardError.ReadToEndAsync();
                string output = child.StandardOutput.ReadToEnd();
                child.WaitForExit();
                Assert.True(child.ExitCode == 0, output + error.Result);
            }
        }

        /// <summary>The file the game saves to, in the child's save folder.</summary>
        public static string SaveFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.DoNotVerify),
                    "Katana Land Save", "saves.sav");
            }
        }

        /// <summary>
        /// A field of one of the game's objects, which keeps most of its state private or
        /// protected; null if the object has no such field.
        /// </summary>
        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    return field.GetValue(owner);
                }
            }
            return null;
        }

        /// <summary>Calls a method of one of the game's objects that the game keeps to itself.</summary>
        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>The state the game is running now (a menu or the play session).</summary>
        public static State CurrentState()
        {
            return ((List<State>)Field(KapowGame.GameStates, "_states"))[(int)Field(KapowGame.GameStates, "_current")];
        }

        /// <summary>Runs a test with the console written to the writer it is given, then puts the console back.</summary>
        public static void WithConsole(Action<StringWriter> test)
        {
            TextWriter previous = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                test(output);
            }
            finally
            {
                Console.SetOut(previous);
            }
        }

        /// <summary>The 5 s splash, then Start picks the pad and opens the main menu.</summary>
        public GameRun ToMainMenu()
        {
            return Wait(330).Tap(Buttons.Start).Wait(40);
        }

        /// <summary>
        /// From the splash, with the trial off and the levels before it marked complete: Start, the
        /// Ninja, then level select moved on to the level, the level loaded and its card skipped.
        /// </summary>
        public GameRun ToLevel(int level)
        {
            Do(() =>
            {
                Guide.SimulateTrialMode = false;
                Array.Fill(Soldier.Game.LEVEL_COMPLETE, true, 0, level);
            }).ToMainMenu().Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10);
            for (int i = 0; i < level; i++)
            {
                Tap(i < 7 ? Buttons.DPadRight : Buttons.DPadLeft);
            }
            return Tap(Buttons.A).Until(() => Soldier.Game.LEVELS.ContainsKey(Soldier.Game.LEVELFILE), 60 * 20, "the level to load")
                .Wait(5).Tap(Buttons.A);
        }

        /// <summary>Waits until the condition holds; the run fails after maxFrames frames.</summary>
        public GameRun Until(Func<bool> condition, int maxFrames = 60 * 30, string what = "a condition")
        {
            _steps.Enqueue(Check(condition, maxFrames, what));
            return this;
        }

        /// <summary>
        /// Each frame holds exactly the buttons the steering function gives (it may read the game's
        /// state to choose them) until the condition holds, then lets them go; the run fails after
        /// maxFrames frames.
        /// </summary>
        public GameRun Steer(Func<Buttons> buttons, Func<bool> condition, int maxFrames = 60 * 30, string what = "a condition")
        {
            Func<bool> check = Check(condition, maxFrames, what);
            Buttons held = 0;
            _steps.Enqueue(() =>
            {
                _pad.Release(held);
                if (check())
                {
                    return true;
                }
                held = buttons();
                _pad.Press(held);
                return false;
            });
            return this;
        }

        private Func<bool> Check(Func<bool> condition, int maxFrames, string what)
        {
            return () =>
            {
                if (condition())
                {
                    return true;
                }
                if (_stepFrames > maxFrames)
                {
                    _failure = "Gave up after " + maxFrames + " frames waiting for " + what;
                    Game.Exit();
                }
                return false;
            };
        }

        public GameRun Wait(int frames)
        {
            _steps.Enqueue(() => _stepFrames >= frames);
            return this;
        }

        public GameRun Do(Action action)
        {
            _steps.Enqueue(() => { action(); return true; });
            return this;
        }

        /// <summary>Holds buttons down for some frames, then lets them go for as many.</summary>
        public GameRun Tap(Buttons buttons, int frames = 4)
        {
            return Hold(buttons, frames).Wait(frames);
        }

        public GameRun Hold(Buttons buttons, int frames)
        {
            return Press(buttons).Wait(frames).Release(buttons);
        }

        /// <summary>Holds buttons down, added to those already held, until Release.</summary>
        public GameRun Press(Buttons buttons)
        {
            return Do(() => _pad.Press(buttons));
        }

        public GameRun Release(Buttons buttons)
        {
            return Do(() => _pad.Release(buttons));
        }

        /// <summary>Pushes the left stick for some frames, then lets it go for as many.</summary>
        public GameRun Stick(Vector2 direction, int frames)
        {
            Do(() => _pad.SetLeftStick(direction));
            Wait(frames);
            Do(() => _pad.SetLeftStick(Vector2.Zero));
            return Wait(4);
        }

        public override void Update(GameTime gameTime)
        {
            _frames++;
            _stepFrames++;
            while (_steps.Count > 0 && _steps.Peek()())
            {
                _steps.Dequeue();
                _stepFrames = 0;
            }
            if (_frames > _maxFrames)
            {
                _failure = "The script did not end within " + _maxFrames + " frames";
            }
            if (_steps.Count == 0 || _failure != null)
            {
                Game.Exit();
            }
        }
    }
}
