using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;

namespace Kapow.GameDebugTools
{
    /// <summary>
    /// Measures how long named blocks of code take, between BeginMark and EndMark.
    /// </summary>
    public class TimeRuler
    {
        private Stopwatch _clock = Stopwatch.StartNew();
        private Dictionary<string, double> _starts = new Dictionary<string, double>();
        private Dictionary<string, double> _lastTimes = new Dictionary<string, double>();

        internal TimeRuler()
        {
        }

        /// <summary>
        /// Starts timing a block. The colour is the bar colour a profiler view would use.
        /// </summary>
        public void BeginMark(string markerName, Color color)
        {
            _starts[markerName] = _clock.Elapsed.TotalMilliseconds;
        }

        /// <summary>
        /// Ends timing a block and keeps its length in milliseconds.
        /// </summary>
        public void EndMark(string markerName)
        {
            double start;
            if (_starts.TryGetValue(markerName, out start))
            {
                _lastTimes[markerName] = _clock.Elapsed.TotalMilliseconds - start;
                _starts.Remove(markerName);
            }
        }

        /// <summary>
        /// Milliseconds the named block took the last time it was measured.
        /// </summary>
        internal double LastTime(string markerName)
        {
            double time;
            _lastTimes.TryGetValue(markerName, out time);
            return time;
        }
    }
}
