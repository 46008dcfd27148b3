using FarseerGames.FarseerPhysics;
using Microsoft.Xna.Framework;

namespace Kapow.Kapow2D
{
    /// <summary>
    /// Owns a level's physics simulator and steps it in milliseconds.
    /// </summary>
    public class PhysicsManager
    {
        public PhysicsManager()
        {
            PhysicsSimulator = new PhysicsSimulator(Vector2.Zero);
        }

        /// <summary>
        /// The simulator the game's bodies and geoms are made in.
        /// </summary>
        public PhysicsSimulator PhysicsSimulator { get; private set; }

        public void SetGravity(Vector2 gravity)
        {
            PhysicsSimulator.Gravity = gravity;
        }

        /// <summary>
        /// Steps the simulation by elapsedMs milliseconds.
        /// </summary>
        public void Update(float elapsedMs)
        {
            PhysicsSimulator.Update(elapsedMs / 1000f);
        }
    }
}
