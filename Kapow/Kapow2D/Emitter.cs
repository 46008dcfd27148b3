using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// Spawns pooled particles in world space at a steady rate inside a spawn area placed at its
    /// position, ages them, and takes them back when their lifetime is over. Active plus inactive
    /// particles always total maxParticles. Update takes seconds.
    /// </summary>
    public class Emitter : Drawable
    {
        protected List<Particle> activeParticles;
        protected List<Particle> inactiveParticles;
        protected int maxParticles;
        protected Random ranGen;
        protected Vector2 position;

        /// <summary>
        /// Where particles start, relative to position.
        /// </summary>
        protected Rectangle spawnArea;

        protected RangedFloat particleLifeTime;
        protected RangedVector2 particleStartVelocity;
        protected RangedVector2 particleAcceleration;
        protected RangedInt particleStartOpacity;
        protected RangedInt particleEndOpacity;
        protected RangedFloat particleStartScale;
        protected RangedFloat particleEndScale;
        protected RangedFloat particleStartRotation;
        protected float particleRotationSpeed;

        private readonly int _particlesPerSecond;
        private readonly Sprite _sprite;
        private float _particlesDue;

        /// <summary>
        /// name is only a label. Lifetimes are in milliseconds, velocities and accelerations per
        /// second, opacities 0 to 255, rotations in degrees and the rotation speed in degrees per
        /// second. Emission starts enabled.
        /// </summary>
        public Emitter(int particlesPerSecond, string name, Rectangle spawnArea, Vector2 position, int maxParticles, Sprite sprite, RangedFloat particleLifeTime, RangedVector2 particleStartVelocity, RangedVector2 particleAcceleration, RangedInt particleStartOpacity, RangedInt particleEndOpacity, RangedFloat particleStartScale, RangedFloat particleEndScale, RangedFloat particleStartRotation, float particleRotationSpeed)
        {
            _particlesPerSecond = particlesPerSecond;
            this.spawnArea = spawnArea;
            this.position = position;
            this.maxParticles = maxParticles;
            _sprite = sprite;
            _sprite.Center();
            this.particleLifeTime = particleLifeTime;
            this.particleStartVelocity = particleStartVelocity;
            this.particleAcceleration = particleAcceleration;
            this.particleStartOpacity = particleStartOpacity;
            this.particleEndOpacity = particleEndOpacity;
            this.particleStartScale = particleStartScale;
            this.particleEndScale = particleEndScale;
            this.particleStartRotation = particleStartRotation;
            this.particleRotationSpeed = particleRotationSpeed;

            ranGen = new Random();
            activeParticles = new List<Particle>();
            inactiveParticles = new List<Particle>();
            for (int i = 0; i < maxParticles; i++)
            {
                inactiveParticles.Add(new Particle());
            }

            Enabled = true;
            Scale = Vector2.One;
            Tint = Color.White;
        }

        /// <summary>
        /// Whether new particles are spawned; live ones keep updating either way.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Takes every live particle back into the pool.
        /// </summary>
        public void Reset()
        {
            inactiveParticles.AddRange(activeParticles);
            activeParticles.Clear();
            _particlesDue = 0f;
        }

        /// <summary>
        /// Spawns the particles due over elapsedSeconds (while enabled), updates the live ones and
        /// returns those that have outlived their lifetime to the pool.
        /// </summary>
        public virtual void Update(float elapsedSeconds)
        {
            if (Enabled)
            {
                _particlesDue += _particlesPerSecond * elapsedSeconds;
                while (_particlesDue >= 1f)
                {
                    _addParticle();
                    _particlesDue -= 1f;
                }
            }

            for (int i = 0; i < activeParticles.Count; i++)
            {
                Particle particle = activeParticles[i];
                particle.Update(elapsedSeconds);
                if (particle.TimeSinceStart >= particle.Lifetime)
                {
                    activeParticles.RemoveAt(i);
                    inactiveParticles.Add(particle);
                    i--;
                }
            }
        }

        /// <summary>
        /// Moves the first pooled particle into play at a random point of the spawn area, with
        /// scale and opacity changing evenly from their start to their end values over its life.
        /// </summary>
        protected virtual void _addParticle()
        {
            if (inactiveParticles.Count == 0)
            {
                return;
            }

            Particle particle = inactiveParticles[0];
            Vector2 start = position + new Vector2(ranGen.Next(spawnArea.Left, spawnArea.Right), ranGen.Next(spawnArea.Top, spawnArea.Bottom));
            float lifetime = particleLifeTime.RandomValue();
            float startScale = particleStartScale.RandomValue();
            float startOpacity = particleStartOpacity.RandomValue();
            particle.Initialize(start, particleStartVelocity.RandomValue(), particleAcceleration.RandomValue(), lifetime, startScale, particleRotationSpeed, startOpacity, particleStartRotation.RandomValue());

            float lifeSeconds = lifetime / 1000f;
            particle.ScaleSpeed = (particleEndScale.RandomValue() - startScale) / lifeSeconds;
            particle.FadeSpeed = (startOpacity - particleEndOpacity.RandomValue()) / lifeSeconds;

            inactiveParticles.RemoveAt(0);
            activeParticles.Add(particle);
        }

        /// <summary>
        /// Draws one particle with sprite. Particles are in world space, so the offset between
        /// position and drawPosition turns them into screen positions.
        /// </summary>
        protected void _drawParticle(SpriteBatch spriteBatch, Sprite sprite, Particle particle, Vector2 drawPosition)
        {
            sprite.Tint = Tint * (MathHelper.Clamp(particle.Opacity, 0f, 255f) / 255f);
            sprite.Rotation = particle.Rotation;
            sprite.Scale = Scale * particle.Scale;
            sprite.Draw(spriteBatch, particle.Position - (position - drawPosition));
        }

        #region Drawable
        public bool IgnoreParallax { get; set; }

        public int Layer { get; set; }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Multiplies every particle's scale.
        /// </summary>
        public Vector2 Scale { get; set; }

        public Vector2 Size { get; protected set; }

        public Color Tint { get; set; }

        /// <summary>
        /// Draws every live particle with the emitter's sprite, rotating about its centre.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            foreach (Particle particle in activeParticles)
            {
                _drawParticle(spriteBatch, _sprite, particle, drawPosition);
            }
        }
        #endregion
    }
}
