namespace Kapow
{
    /// <summary>
    /// A millisecond timer. It counts only while Running, which Start sets; once ElapsedTime
    /// reaches RunTime it sets Expired, which stays set until Reset or Start. A one-shot timer
    /// stops when it expires; a repeating one starts its next run at once.
    /// </summary>
    public class Timer
    {
        private string _name;
        private bool _repeat;
        private bool _running;
        private bool _expired;

        /// <summary>
        /// A one-shot timer; RunTime is set afterwards.
        /// </summary>
        public Timer(string name)
            : this(name, 0f, false)
        {
        }

        public Timer(string name, float runTime, bool repeat)
        {
            _name = name;
            RunTime = runTime;
            _repeat = repeat;
        }

        /// <summary>
        /// Length of one run in milliseconds.
        /// </summary>
        public float RunTime { get; set; }

        /// <summary>
        /// Milliseconds counted since Start.
        /// </summary>
        public float ElapsedTime { get; set; }

        public bool Running
        {
            get { return _running; }
        }

        public bool Expired
        {
            get { return _expired; }
        }

        /// <summary>
        /// Starts from zero, also when already running, and clears Expired.
        /// </summary>
        public void Start()
        {
            ElapsedTime = 0f;
            _expired = false;
            _running = true;
        }

        /// <summary>
        /// Stops counting early. Expired is left as it is.
        /// </summary>
        public void Stop()
        {
            _running = false;
        }

        /// <summary>
        /// Clears Running, Expired and ElapsedTime without starting the timer.
        /// </summary>
        public void Reset()
        {
            ElapsedTime = 0f;
            _expired = false;
            _running = false;
        }

        /// <summary>
        /// Advances a running timer by the given milliseconds.
        /// </summary>
        public void Update(float elapsedMs)
        {
            if (!_running)
            {
                return;
            }

            ElapsedTime += elapsedMs;
            if (ElapsedTime >= RunTime)
            {
                _expired = true;
                if (_repeat && RunTime > 0f)
                {
                    ElapsedTime -= RunTime;
                }
                else
                {
                    _running = false;
                }
            }
        }
    }
}
