using Microsoft.Xna.Framework;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier
{
    /// <summary>
    /// Smoke-like particle that drifts under its acceleration and shrinks as it ages.
    /// </summary>
    public class Gas : Particle
    {
        public int SpriteIndex;

        public override void Update(float gameTime)
        {
            Velocity += Acceleration * gameTime;
            Position += Velocity * gameTime;

            //make the size die down so it looks like it is evaporating in the wind

            if (scale > 0.1f)
                Scale -= 100.0f * gameTime;
            // Age is counted in milliseconds while gameTime is in seconds.
            TimeSinceStart += gameTime * 1000.0f;
        }
    }
}
