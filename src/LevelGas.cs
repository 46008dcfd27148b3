/*
 * Renders a drifting poison-fog cloud as a particle emitter. The constructor loads one fog
 * texture, cuts it into seven centred sprites and refills the particle pools with Gas particles.
 * Each Gas particle records which sprite it uses. init fills every slot at once with staggered
 * ages. Particles spawn in the constructor's rectangle and are drawn shifted by the emitter's
 * current position, so UpdatePosition moves the whole cloud without respawning it.
 */
#region Using Statements
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using Kapow.Kapow2D;

using System.Collections.Generic;
using System.Linq;

#endregion

namespace Soldier
{
    class LevelGas : Emitter
    {

        /// <summary>
        /// One sprite per region of the poison_fog texture; a Gas particle's SpriteIndex selects
        /// one of these.
        /// </summary>
        List<Sprite> _sprites;

        Rectangle staticSpawnArea;

        public LevelGas(int PPS, string name, Rectangle spawnarea, Vector2 position, int maxparticles, Sprite sprite,
            RangedFloat PLT, RangedVector2 PSV, RangedVector2 PA, RangedInt PSO, RangedInt PEO, RangedFloat PSS,
            RangedFloat PES, RangedFloat PSR, float PRS) :

            base(PPS, name, spawnarea, position, maxparticles, sprite, PLT, PSV, PA, PSO, PEO, PSS, PES, PSR, PRS)
        {

            AssetManager.Instance.AddTexture("Content/Art/Bosses/poison_fog", "poison_fog");

            _sprites = new List<Sprite>();
            _sprites.Add(new Sprite("poison_fog", new Rectangle(0, 22, 270, 108)));
            _sprites.Add(new Sprite("poison_fog", new Rectangle(317, 43, 231, 80)));
            _sprites.Add(new Sprite("poison_fog", new Rectangle(574, 38, 216, 75)));
            _sprites.Add(new Sprite("poison_fog", new Rectangle(822, 45, 177, 63)));
            _sprites.Add(new Sprite("poison_fog", new Rectangle(0, 136, 354, 119)));
            _sprites.Add(new Sprite("poison_fog", new Rectangle(375, 139, 283, 104)));
            _sprites.Add(new Sprite("poison_fog", new Rectangle(728, 139, 307, 98)));

            foreach (Sprite sprite2 in _sprites) {
                sprite2.Center();
            }

            // Discards whatever the pools held and refills them with maxParticles Gas objects, so
            // _addParticle and Draw can cast particles to Gas and read SpriteIndex.
            activeParticles.Clear();
            inactiveParticles.Clear();
            for (long counter = 0; counter < maxParticles; ++counter) {
                inactiveParticles.Add(new Gas());
            }

            // Rectangle is a struct, so this is a fixed copy; UpdatePosition changes spawnArea but
            // never this, and spawning always uses this copy.
            staticSpawnArea = spawnarea;

            Size = Vector2.Zero;
        }

        /// <summary>
        /// Activates every pooled particle at full opacity and gives each a random age between 10%
        /// and 90% of its lifetime, so expiries are spread out. For example, a 1000 ms lifetime
        /// gives Next(100, 900).
        /// </summary>
        public void init()
        {
            for (long counter = 0; counter < maxParticles; ++counter) {
                _addParticle();
            }

            foreach (Particle p in activeParticles) {
                p.Opacity = 255;
                p.TimeSinceStart = ranGen.Next((int)(p.Lifetime/ 10f), (int)(p.Lifetime - (p.Lifetime/ 10f)));
            }
        }
        public void UpdatePosition(Vector2 newPos)
        {
            position = newPos;
            spawnArea.X = (int)newPos.X;
            spawnArea.Y = (int)newPos.Y;

        }

        /// <summary>
        /// Takes the first inactive particle, gives it a random sprite, a spawn point inside
        /// staticSpawnArea and random motion values, then moves it to the active list. Does nothing
        /// once the active list holds maxParticles.
        /// </summary>
        protected override void _addParticle() {
            if (activeParticles.Count < maxParticles)
            {
                Particle particle = inactiveParticles[0];

                if (particle is Gas)
                {
                    ((Gas)particle).SpriteIndex = ranGen.Next(_sprites.Count);
                }

                particle.Initialize(new Vector2(ranGen.Next(staticSpawnArea.Left, staticSpawnArea.Right), ranGen.Next(staticSpawnArea.Top, staticSpawnArea.Bottom)),
                    particleStartVelocity.RandomValue(), particleAcceleration.RandomValue(), particleLifeTime.RandomValue(), particleStartScale.RandomValue(),
                    particleRotationSpeed, particleStartOpacity.RandomValue(), particleStartRotation.RandomValue());
            
                // LastValue reads back the values just drawn for Initialize. Both branches give
                // (end - start) per second. For example, start 1, end 3 and a 2000 ms lifetime
                // give 1 per second.
                if (particleStartScale.LastValue < particleEndScale.RandomValue()) {
                    particle.ScaleSpeed = ((particleEndScale.LastValue - particleStartScale.LastValue) / (particleLifeTime.LastValue / 1000f));
                } else {
                    particle.ScaleSpeed = ((particleStartScale.LastValue - particleEndScale.LastValue) / (particleLifeTime.LastValue / 1000f)) * -1f;
                }

                // For example, a 2000 ms lifetime gives 150 / 0.2 = 750.
                particle.FadeSpeed = 150f / (particleLifeTime.LastValue / 10f / 1000f);
                inactiveParticles.Remove(particle);
                activeParticles.Add(particle);
            }
            
        }

        /// <summary>
        /// Particles live in the coordinates of the original spawn area. Subtracting (position -
        /// drawPosition) translates them by the emitter's current offset. One shared sprite per
        /// index is reconfigured before each draw.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            foreach (Particle p in activeParticles) {
                if (p is Gas) {
                    Gas gp = (Gas)p;
                    _sprites[gp.SpriteIndex].Tint = new Color((int)Tint.R, (int)Tint.G, (int)Tint.B, 255);
                    _sprites[gp.SpriteIndex].Rotation = p.Rotation;
                    _sprites[gp.SpriteIndex].Scale = new Vector2(p.Scale, p.Scale);
                    _sprites[gp.SpriteIndex].Draw(spriteBatch, p.Position - (position - drawPosition));
                }
            }
        }

        /// <summary>
        /// counter stays 0 because each removal shifts the next particle to index 0. The loop ends
        /// when all active particles are back in the inactive pool.
        /// </summary>
        public void MyReset() {
            int counter = 0;
            while (counter < activeParticles.Count) {
                Particle particle = activeParticles[counter];
                activeParticles.Remove(particle);
                inactiveParticles.Add(particle);
            }
        }
    }
}
