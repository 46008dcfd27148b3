using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// An emitter whose particles each take one of several sprites at random.
    /// </summary>
    public class MultiEmitter : Emitter
    {
        private readonly List<Sprite> _sprites = new List<Sprite>();

        /// <summary>
        /// The arguments are Emitter's; sprite is the first of the particle looks.
        /// </summary>
        public MultiEmitter(int particlesPerSecond, string name, Rectangle spawnArea, Vector2 position, int maxParticles, Sprite sprite, RangedFloat particleLifeTime, RangedVector2 particleStartVelocity, RangedVector2 particleAcceleration, RangedInt particleStartOpacity, RangedInt particleEndOpacity, RangedFloat particleStartScale, RangedFloat particleEndScale, RangedFloat particleStartRotation, float particleRotationSpeed)
            : base(particlesPerSecond, name, spawnArea, position, maxParticles, sprite, particleLifeTime, particleStartVelocity, particleAcceleration, particleStartOpacity, particleEndOpacity, particleStartScale, particleEndScale, particleStartRotation, particleRotationSpeed)
        {
            AddSprite(sprite);

            // Every pooled particle carries the index of its sprite.
            inactiveParticles.Clear();
            for (int i = 0; i < maxParticles; i++)
            {
                inactiveParticles.Add(new SpriteParticle());
            }
        }

        /// <summary>
        /// Adds another look for new particles; particles rotate about its centre.
        /// </summary>
        public void AddSprite(Sprite sprite)
        {
            sprite.Center();
            _sprites.Add(sprite);
        }

        protected override void _addParticle()
        {
            if (inactiveParticles.Count > 0)
            {
                ((SpriteParticle)inactiveParticles[0]).SpriteIndex = ranGen.Next(_sprites.Count);
            }
            base._addParticle();
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            foreach (Particle particle in activeParticles)
            {
                _drawParticle(spriteBatch, _sprites[((SpriteParticle)particle).SpriteIndex], particle, drawPosition);
            }
        }

        /// <summary>
        /// A particle that remembers which sprite it is drawn with.
        /// </summary>
        private class SpriteParticle : Particle
        {
            public int SpriteIndex;
        }
    }
}
