// Stand-in for an Xbox 360 game pad: the game reads only pads, so this component attaches an SDL
// virtual game controller (through the same libSDL2 MonoGame loads) and drives it from the keyboard
// and from tests. A real pad, where there is one, works beside it.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs.Pad
{
    /// <summary>
    /// A virtual pad that MonoGame sees as a connected game controller. Each Update sets its buttons
    /// and left stick from the keyboard (arrows = left stick, Enter = Start, Z = A, X = B, C = X,
    /// V = Y, Q = left shoulder, W = right shoulder, I/J/K/L = D-pad up/left/down/right), combined
    /// with whatever Press, Release and SetLeftStick have set. GamePad.GetState shows the new state
    /// right after the pad's Update.
    /// </summary>
    public class KeyboardPad : GameComponent
    {
        /// <summary>
        /// The pad's buttons in SDL's game-controller button order, which is the order of the
        /// virtual joystick's buttons.
        /// </summary>
        private static readonly Buttons[] PadButtons = new Buttons[]
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        /// <summary>
        /// The key driving each of PadButtons; Keys.None where no key does.
        /// </summary>
        private static readonly Keys[] ButtonKeys = new Keys[]
        {
            Keys.Z, Keys.X, Keys.C, Keys.V, Keys.None, Keys.None, Keys.Enter,
            Keys.None, Keys.None, Keys.Q, Keys.W,
            Keys.I, Keys.K, Keys.J, Keys.L
        };

        private const int AxisCount = 6;
        private const int LeftXAxis = 0;
        private const int LeftYAxis = 1;

        private IntPtr _joystick = IntPtr.Zero;
        private Buttons _pressed;
        private Vector2 _leftStick = Vector2.Zero;

        public KeyboardPad(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Holds one or more of the pad's buttons (A to DPadRight; the stick's directions come
        /// from SetLeftStick) down until Release, as if their keys were held.
        /// </summary>
        public void Press(Buttons button)
        {
            _pressed |= button;
        }

        public void Release(Buttons button)
        {
            _pressed &= ~button;
        }

        /// <summary>
        /// Holds the left stick at a position (each axis -1 to 1, up positive, as in
        /// GamePadThumbSticks) until changed; Vector2.Zero lets it go.
        /// </summary>
        public void SetLeftStick(Vector2 position)
        {
            _leftStick = position;
        }

        /// <summary>
        /// Attaches the virtual controller. MonoGame's SDL platform is running by now, so SDL reports
        /// the new controller on MonoGame's next event pump.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            int deviceIndex = Sdl.SDL_JoystickAttachVirtual(Sdl.JoystickTypeGameController, AxisCount, PadButtons.Length, 0);
            if (deviceIndex < 0)
            {
                throw new InvalidOperationException("Cannot attach the virtual pad: " + Sdl.Error());
            }

            _joystick = Sdl.SDL_JoystickOpen(deviceIndex);
            if (_joystick == IntPtr.Zero)
            {
                throw new InvalidOperationException("Cannot open the virtual pad: " + Sdl.Error());
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            KeyboardState keys = Keyboard.GetState();

            for (int i = 0; i < PadButtons.Length; i++)
            {
                bool down = (_pressed & PadButtons[i]) != 0
                    || (ButtonKeys[i] != Keys.None && keys.IsKeyDown(ButtonKeys[i]));
                Sdl.SDL_JoystickSetVirtualButton(_joystick, i, (byte)(down ? 1 : 0));
            }

            Vector2 stick = _leftStick;
            if (keys.IsKeyDown(Keys.Left))
            {
                stick.X -= 1f;
            }
            if (keys.IsKeyDown(Keys.Right))
            {
                stick.X += 1f;
            }
            if (keys.IsKeyDown(Keys.Up))
            {
                stick.Y += 1f;
            }
            if (keys.IsKeyDown(Keys.Down))
            {
                stick.Y -= 1f;
            }

            // SDL's Y axis points down.
            Sdl.SDL_JoystickSetVirtualAxis(_joystick, LeftXAxis, ToAxis(stick.X));
            Sdl.SDL_JoystickSetVirtualAxis(_joystick, LeftYAxis, ToAxis(-stick.Y));

            // Hands the new state to SDL now rather than at the next event pump, so GamePad.GetState
            // shows it from here on, even in extra Updates of a fixed-step catch-up.
            Sdl.SDL_JoystickUpdate();
        }

        /// <summary>
        /// Closes and detaches the virtual controller; MonoGame then sees the pad disconnected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_joystick != IntPtr.Zero)
            {
                int instanceId = Sdl.SDL_JoystickInstanceID(_joystick);
                Sdl.SDL_JoystickClose(_joystick);
                _joystick = IntPtr.Zero;

                for (int i = 0; i < Sdl.SDL_NumJoysticks(); i++)
                {
                    if (Sdl.SDL_JoystickGetDeviceInstanceID(i) == instanceId)
                    {
                        Sdl.SDL_JoystickDetachVirtual(i);
                        break;
                    }
                }
            }

            base.Dispose(disposing);
        }

        private static short ToAxis(float value)
        {
            return (short)Math.Round(MathHelper.Clamp(value, -1f, 1f) * short.MaxValue);
        }

        /// <summary>
        /// The SDL2 calls the pad needs, bound to the libSDL2 that MonoGame loaded.
        /// </summary>
        private static class Sdl
        {
            private const string LibraryName = "libSDL2-2.0.so.0";

            public const int JoystickTypeGameController = 1;

            static Sdl()
            {
                NativeLibrary.SetDllImportResolver(typeof(Sdl).Assembly, Resolve);
            }

            /// <summary>
            /// Finds libSDL2 the way MonoGame does: its own copy in the runtimes folder beside
            /// MonoGame, then one beside MonoGame, then the system's by name. Where MonoGame loaded
            /// one of these, loading it again gives that same, already initialised library.
            /// </summary>
            private static IntPtr Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
            {
                IntPtr handle = IntPtr.Zero;

                if (libraryName == LibraryName)
                {
                    string monoGameFolder = Path.GetDirectoryName(typeof(Game).Assembly.Location);

                    if (!NativeLibrary.TryLoad(Path.Combine(monoGameFolder, "runtimes", "linux-x64", "native", libraryName), out handle))
                    {
                        NativeLibrary.TryLoad(Path.Combine(monoGameFolder, libraryName), out handle);
                    }
                }

                // Zero lets the runtime load the library by name, as MonoGame's last try does.
                return handle;
            }

            public static string Error()
            {
                return Marshal.PtrToStringUTF8(SDL_GetError());
            }

            [DllImport(LibraryName)]
            public static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

            [DllImport(LibraryName)]
            public static extern int SDL_JoystickDetachVirtual(int deviceIndex);

            [DllImport(LibraryName)]
            public static extern IntPtr SDL_JoystickOpen(int deviceIndex);

            [DllImport(LibraryName)]
            public static extern void SDL_JoystickClose(IntPtr joystick);

            [DllImport(LibraryName)]
            public static extern int SDL_JoystickInstanceID(IntPtr joystick);

            [DllImport(LibraryName)]
            public static extern int SDL_NumJoysticks();

            [DllImport(LibraryName)]
            public static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);

            [DllImport(LibraryName)]
            public static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

            [DllImport(LibraryName)]
            public static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

            [DllImport(LibraryName)]
            public static extern void SDL_JoystickUpdate();

            [DllImport(LibraryName)]
            public static extern IntPtr SDL_GetError();
        }
    }
}
