using System.Collections.Generic;

namespace Kapow
{
    /// <summary>
    /// Creates timers and advances all of them with one Update call.
    /// </summary>
    public class TimerManager
    {
        private List<Timer> _timers = new List<Timer>();

        /// <summary>
        /// Adds a one-shot timer. It is not started.
        /// </summary>
        public Timer AddTimer(string name, float runTime)
        {
            return AddTimer(name, runTime, false);
        }

        /// <summary>
        /// Adds a timer. It is not started.
        /// </summary>
        public Timer AddTimer(string name, float runTime, bool repeat)
        {
            Timer timer = new Timer(name, runTime, repeat);
            _timers.Add(timer);
            return timer;
        }

        /// <summary>
        /// Advances every timer this manager created by the given milliseconds.
        /// </summary>
        public void Update(float elapsedMs)
        {
            for (int i = 0; i < _timers.Count; i++)
            {
                _timers[i].Update(elapsedMs);
            }
        }
    }
}
