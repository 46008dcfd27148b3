/*
 * A fog emitter that fills an area with drifting, fading cloud particles, each drawn with one of
 * seven regions of a shared fog texture. The constructor swaps the base pools for Fog particles,
 * init fills the pool at once with particles already partway through life, and _addParticle places
 * each new particle inside the original spawn rectangle. Fog.Update fades a particle in over the
 * first tenth of its life and out, while swelling, over the last tenth. Draw reconfigures the
 * shared sprite for each particle just before drawing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soldier
{
    class Level_Fog : Emitter
    {

        /// <summary>
        /// Shared sprites, one per texture region; particles refer to them by index, so Draw sets a
        /// sprite's state right before each use.
        /// </summary>
        List<Sprite> _sprites;
        /// <summary>
        /// The spawn rectangle as given at construction; UpdatePosition changes spawnArea but not
        /// this, and _addParticle spawns only here.
        /// </summary>
        Rectangle staticSpawnArea;

        public Level_Fog(int PPS, string name, Rectangle spawnarea, Vector2 position, int maxparticles, Sprite sprite, RangedFloat PLT, RangedVector2 PSV, RangedVector2 PA, RangedInt PSO, RangedInt PEO, RangedFloat PSS, RangedFloat PES, RangedFloat PSR, float PRS)
            : base(PPS, name, spawnarea, position, maxparticles, sprite, PLT, PSV, PA, PSO, PEO, PSS, PES, PSR, PRS)
        {
            AssetManager.Instance.AddTexture("Content/Art/Level Art/fog", "fog");

            _sprites = new List<Sprite>();

            _sprites.Add(new Sprite("fog", new Rectangle(1, 1, 278, 117)));
            _sprites.Add(new Sprite("fog", new Rectangle(325, 1, 233, 117)));
            _sprites.Add(new Sprite("fog", new Rectangle(588, 1, 208, 117)));
            _sprites.Add(new Sprite("fog", new Rectangle(824, 1, 229, 117)));
            _sprites.Add(new Sprite("fog", new Rectangle(1, 124, 345, 130)));
            _sprites.Add(new Sprite("fog", new Rectangle(377, 124, 305, 130)));
            _sprites.Add(new Sprite("fog", new Rectangle(721, 124, 332, 130)));

            foreach (Sprite s in _sprites)
            {
                s.Center();
            }

            // The base pools are emptied and refilled with Fog instances so every particle carries
            // a SpriteIndex.
            activeParticles.Clear();
            inactiveParticles.Clear();

            // Add particle objects to the queue to begin with.
            for (long i = 0; i < maxParticles; i++)
            {
                inactiveParticles.Add(new Fog());
            }

            staticSpawnArea = spawnarea;
            Size = Vector2.Zero;
        }

        /// <summary>
        /// Fills every slot at once and scatters each particle's age between 10% and 90% of its
        /// lifetime; e.g. 8000 ms gives an age of 800 to 7199, so the fog starts fully opaque and
        /// outside both fade windows instead of fading in together.
        /// </summary>
        public void init()
        {
            for (long i = 0; i < maxParticles; i++)
            {
                _addParticle();
            }

            foreach (Particle p in activeParticles)
            {
                p.Opacity = 255;
                p.TimeSinceStart = ranGen.Next((int)(p.Lifetime / 10f), (int)(p.Lifetime - (p.Lifetime / 10f)));
            }
        }


        /// <summary>
        /// Moves the emitter position and the base spawnArea corner; Draw offsets particles by
        /// position, so their drawn place changes with it.
        /// </summary>
        public void UpdatePosition(Vector2 newPos)
        {
            position = newPos;
            spawnArea.X = (int)newPos.X;
            spawnArea.Y = (int)newPos.Y;
        }

        protected override void _addParticle()
        {
            // Check to see if we should even be adding a particle.
            if (activeParticles.Count >= maxParticles)
                return;

            // Take a particle from the front of the queue.
            Particle newParticle = inactiveParticles[0];
            if (newParticle is Fog)
            {
                Fog fog = (Fog) newParticle;
                // Picks one of the seven regions; Next excludes its upper bound, so the index
                // always fits _sprites.
                fog.SpriteIndex = ranGen.Next(_sprites.Count);
            }


            // Initialize the particle.

            Vector2 position = new Vector2(ranGen.Next(staticSpawnArea.Left, staticSpawnArea.Right), ranGen.Next(staticSpawnArea.Top, staticSpawnArea.Bottom));
            // The random values are drawn here, and the LastValue reads below reuse the ones just
            // drawn.
            newParticle.Initialize(position,
                particleStartVelocity.RandomValue(),
                particleAcceleration.RandomValue(),
                particleLifeTime.RandomValue(),
                particleStartScale.RandomValue(),
                particleRotationSpeed,
                particleStartOpacity.RandomValue(),
                particleStartRotation.RandomValue());

            // Calculate the scale speed.
            if (particleStartScale.LastValue < particleEndScale.RandomValue())
            {
                // Scale change per second over a lifetime given in milliseconds; e.g. start 1, end
                // 2 and 4000 ms give 0.25 per second, and the else branch gives the same signed
                // rate when shrinking.
                newParticle.ScaleSpeed = (particleEndScale.LastValue - particleStartScale.LastValue) / (particleLifeTime.LastValue / 1000f);
            }
            else
            {
                newParticle.ScaleSpeed = ((particleStartScale.LastValue - particleEndScale.LastValue) / (particleLifeTime.LastValue / 1000f)) * -1f;
            }

            // 150 per tenth of the lifetime in seconds; e.g. 4000 ms gives 375, and Fog.Update
            // doubles it, so each 400 ms fade window moves opacity by 300, past the 0..255 range
            // that Draw clamps to.
            newParticle.FadeSpeed = 150f / ((particleLifeTime.LastValue / 10f) / 1000f);

            // Move it to the active particle list.
            inactiveParticles.Remove(newParticle);
            activeParticles.Add(newParticle);
        }


        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            foreach (Particle p in activeParticles)
            {
                if (p is Fog)
                {
                    Fog fog = (Fog)p;
                    // Keeps the emitter's RGB and uses the particle's opacity, clamped to 0..255,
                    // as alpha, since fading can overshoot either end.
                    _sprites[fog.SpriteIndex].Tint = new Color((int)Tint.R, (int)Tint.G, (int)Tint.B, (byte)MathHelper.Clamp((int)p.Opacity, 0, 255));


                    _sprites[fog.SpriteIndex].Rotation = p.Rotation;
                    _sprites[fog.SpriteIndex].Scale = new Vector2(p.Scale, p.Scale);

                    _sprites[fog.SpriteIndex].Draw(spriteBatch, p.Position - (position - drawPosition));
                }
            }
        }

    }

    public class Fog : Particle
    {
        public int SpriteIndex;

        /// <summary>
        /// gameTime is in seconds here, since the age grows by gameTime times 1000 to match
        /// lifetimes in milliseconds.
        /// </summary>
        public override void Update(float gameTime)
        {
            Velocity += (Acceleration * gameTime);
            Position += (Velocity * gameTime);

            if (timeSinceStart < Lifetime / 10 && opacity < 255)
            {
                Opacity += fadeSpeed * 2 * gameTime;
            }

            // In the last tenth of life the particle fades out and also grows by fadeSpeed/200 per
            // second, on top of any scaleSpeed.
            if (timeSinceStart > (Lifetime) - Lifetime / 10 && opacity > 0)
            {
                Opacity -= fadeSpeed * 2 * gameTime;
                Scale +=  ((fadeSpeed/200))  * gameTime;
            }

            Rotation += RotationSpeed * gameTime;
            if (Rotation >= 360)
            {
                Rotation = 0;
            }
            else if (Rotation <= 0)
            {
                Rotation = 360;
            }
            // scaleSpeed applies only while scale lies in (0.1, 3], so a particle that leaves that
            // range stops its regular scaling, while the fade-out growth above still applies.
            if (scale > 0.1f && scale <= 3f)
                Scale += scaleSpeed * gameTime;
            TimeSinceStart += gameTime * 1000;
        }
    }
}
