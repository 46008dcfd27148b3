using Microsoft.Xna.Framework;

namespace Kapow.GameDebugTools
{
    /// <summary>
    /// Marks named blocks of code, between BeginMark and EndMark, for a profiler view. Nothing in
    /// the game reads their times, so the marks keep nothing.
    /// </summary>
    public class TimeRuler
    {
        internal TimeRuler()
        {
        }

        /// <summary>
        /// Marks the start of a block. The colour is the bar colour a profiler view would use.
        /// </summary>
        public void BeginMark(string markerName, Color color)
        {
        }

        /// <summary>
        /// Marks the end of a block.
        /// </summary>
        public void EndMark(string markerName)
        {
        }
    }
}
