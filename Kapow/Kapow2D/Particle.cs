using Microsoft.Xna.Framework;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// One pooled particle. Motion is per second; age and lifetime are in milliseconds; opacity
    /// runs 0 to 255; rotation is in degrees.
    /// </summary>
    public class Particle
    {
        protected float scale;
        protected float scaleSpeed;
        protected float timeSinceStart;
        protected float opacity;
        protected float fadeSpeed;

        public Vector2 Position { get; set; }

        /// <summary>
        /// Pixels per second.
        /// </summary>
        public Vector2 Velocity { get; set; }

        /// <summary>
        /// Pixels per second squared.
        /// </summary>
        public Vector2 Acceleration { get; private set; }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Scale change per second.
        /// </summary>
        public float ScaleSpeed
        {
            get { return scaleSpeed; }
            set { scaleSpeed = value; }
        }

        /// <summary>
        /// Age in milliseconds.
        /// </summary>
        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        /// <summary>
        /// Milliseconds; the emitter takes the particle back once its age reaches this.
        /// </summary>
        public float Lifetime { get; private set; }

        public float Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        /// <summary>
        /// Opacity lost per second.
        /// </summary>
        public float FadeSpeed
        {
            get { return fadeSpeed; }
            set { fadeSpeed = value; }
        }

        public float Rotation { get; set; }

        /// <summary>
        /// Degrees per second.
        /// </summary>
        public float RotationSpeed { get; private set; }

        /// <summary>
        /// (Re)starts the particle at age 0 with no scaling or fading until the emitter sets them.
        /// </summary>
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetimeMs, float scale, float rotationSpeed, float opacity, float rotation)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetimeMs;
            this.scale = scale;
            RotationSpeed = rotationSpeed;
            this.opacity = opacity;
            Rotation = rotation;
            scaleSpeed = 0f;
            fadeSpeed = 0f;
            timeSinceStart = 0f;
        }

        /// <summary>
        /// Moves, scales, fades, turns and ages the particle by elapsedSeconds.
        /// </summary>
        public virtual void Update(float elapsedSeconds)
        {
            Velocity += Acceleration * elapsedSeconds;
            Position += Velocity * elapsedSeconds;
            scale += scaleSpeed * elapsedSeconds;
            opacity -= fadeSpeed * elapsedSeconds;
            Rotation += RotationSpeed * elapsedSeconds;
            timeSinceStart += elapsedSeconds * 1000f;
        }
    }
}
