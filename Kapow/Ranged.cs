using System;
using Microsoft.Xna.Framework;

namespace Kapow
{
    /// <summary>
    /// A float drawn at random between two bounds; LastValue keeps the last draw.
    /// </summary>
    public class RangedFloat
    {
        private static Random _random = new Random();
        private float _min;
        private float _max;

        /// <summary>
        /// The range 0 to 0.
        /// </summary>
        public RangedFloat()
            : this(0f, 0f)
        {
        }

        public RangedFloat(float min, float max)
        {
            _min = min;
            _max = max;
        }

        public float LastValue { get; private set; }

        public float RandomValue()
        {
            LastValue = MathHelper.Lerp(_min, _max, (float)_random.NextDouble());
            return LastValue;
        }
    }

    /// <summary>
    /// An int drawn at random between two bounds, both included.
    /// </summary>
    public class RangedInt
    {
        private static Random _random = new Random();
        private int _min;
        private int _max;

        public RangedInt(int min, int max)
        {
            _min = Math.Min(min, max);
            _max = Math.Max(min, max);
        }

        public int RandomValue()
        {
            return _random.Next(_min, _max + 1);
        }
    }

    /// <summary>
    /// A vector whose X and Y are each drawn at random between the bounds' X and Y.
    /// </summary>
    public class RangedVector2
    {
        private static Random _random = new Random();
        private Vector2 _min;
        private Vector2 _max;

        /// <summary>
        /// Always the zero vector.
        /// </summary>
        public RangedVector2()
            : this(Vector2.Zero, Vector2.Zero)
        {
        }

        public RangedVector2(Vector2 min, Vector2 max)
        {
            _min = min;
            _max = max;
        }

        public Vector2 RandomValue()
        {
            return new Vector2(MathHelper.Lerp(_min.X, _max.X, (float)_random.NextDouble()),
                MathHelper.Lerp(_min.Y, _max.Y, (float)_random.NextDouble()));
        }
    }
}
