using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.GameDebugTools
{
    /// <summary>
    /// A debug command: the console it runs in, the command name and the words typed after it.
    /// </summary>
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);

    /// <summary>
    /// The debug console. Tab opens and closes it; while it is open, typed text goes to its input
    /// line and Enter runs the registered command named by the first word.
    /// </summary>
    public class DebugCommandUI : IDebugCommandHost
    {
        private const int MaxLines = 10;

        private Dictionary<string, DebugCommandExecute> _commands =
            new Dictionary<string, DebugCommandExecute>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> _descriptions = new Dictionary<string, string>();
        private List<string> _lines = new List<string>();
        private StringBuilder _input = new StringBuilder();
        private bool _open;

        internal DebugCommandUI()
        {
        }

        /// <summary>
        /// Adds a command. Its description is listed when an unknown command is typed.
        /// </summary>
        public void RegisterCommand(string command, string description, DebugCommandExecute callback)
        {
            _commands[command] = callback;
            _descriptions[command] = description;
        }

        /// <summary>
        /// Adds a line to the console; only the last lines are kept.
        /// </summary>
        public void Echo(string text)
        {
            _lines.Add(text);
            if (_lines.Count > MaxLines)
            {
                _lines.RemoveAt(0);
            }
        }

        /// <summary>
        /// One typed character: Tab toggles the console; while open, Enter runs the line,
        /// Backspace deletes, other control characters are ignored and the rest is typed.
        /// </summary>
        internal void OnTextInput(char character)
        {
            if (character == '\t')
            {
                _open = !_open;
                return;
            }
            if (!_open)
            {
                return;
            }

            if (character == '\r' || character == '\n')
            {
                _execute(_input.ToString());
                _input.Clear();
            }
            else if (character == '\b')
            {
                if (_input.Length > 0)
                {
                    _input.Length--;
                }
            }
            else if (!char.IsControl(character))
            {
                _input.Append(character);
            }
        }

        /// <summary>
        /// Draws the kept lines and the input line over a dark band while the console is open,
        /// if a font is registered.
        /// </summary>
        internal void Draw(SpriteBatch batch)
        {
            SpriteFont font = AssetManager.Instance.FindFont(FPSDisplay.FontName);
            if (!_open || font == null)
            {
                return;
            }

            int lineHeight = font.LineSpacing;
            int height = lineHeight * (_lines.Count + 1) + 10;
            batch.Begin();
            batch.Draw(AssetManager.Instance.BlankTexture(),
                new Rectangle(0, 0, batch.GraphicsDevice.Viewport.Width, height), new Color(0, 0, 0, 200));
            for (int i = 0; i < _lines.Count; i++)
            {
                batch.DrawString(font, _lines[i], new Vector2(5, 5 + i * lineHeight), Color.White);
            }
            batch.DrawString(font, "> " + _input + "_", new Vector2(5, 5 + _lines.Count * lineHeight), Color.Yellow);
            batch.End();
        }

        private void _execute(string line)
        {
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }

            Echo("> " + line);
            DebugCommandExecute callback;
            if (!_commands.TryGetValue(words[0], out callback))
            {
                Echo("Unknown command: " + words[0]);
                foreach (KeyValuePair<string, string> known in _descriptions)
                {
                    Echo(known.Key + " - " + known.Value);
                }
                return;
            }

            List<string> arguments = new List<string>(words);
            arguments.RemoveAt(0);
            callback(this, words[0], arguments);
        }
    }
}
