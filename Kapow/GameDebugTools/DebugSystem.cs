using Microsoft.Xna.Framework;

namespace Kapow.GameDebugTools
{
    /// <summary>
    /// The debug tools: console and time ruler. KapowGame creates it in Initialize.
    /// </summary>
    public class DebugSystem
    {
        private DebugSystem()
        {
            DebugCommandUI = new DebugCommandUI();
            TimeRuler = new TimeRuler();
        }

        public static DebugSystem Instance { get; private set; }

        public DebugCommandUI DebugCommandUI { get; private set; }

        public TimeRuler TimeRuler { get; private set; }

        /// <summary>
        /// Creates Instance and sends the game window's typed characters to the console.
        /// </summary>
        internal static void Initialize(Game game)
        {
            Instance = new DebugSystem();
            DebugCommandUI console = Instance.DebugCommandUI;
            game.Window.TextInput += (sender, e) => console.OnTextInput(e.Character);
        }
    }
}
