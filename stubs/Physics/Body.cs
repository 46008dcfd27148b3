// Stand-in for Farseer Physics 2.x (not served by any registry): a small working replacement
// written from the game's own calls.
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    /// <summary>
    /// A point mass in pixel units. Its geoms are centred on <see cref="Position"/>, so setting the
    /// position moves them at once. Static or disabled bodies are not integrated.
    /// </summary>
    public sealed class Body
    {
        private Vector2 _force;
        private Vector2 _impulse;
        private float _torque;

        public Body()
        {
            Mass = 1f;
            MomentOfInertia = 1f;
            Enabled = true;
            LinearDragCoefficient = 0.001f;
        }

        /// <summary>The centre of the body and of its geoms.</summary>
        public Vector2 Position { get; set; }

        public Vector2 LinearVelocity { get; set; }

        public float Rotation { get; set; }

        public float AngularVelocity { get; set; }

        public float Mass { get; set; }

        public float MomentOfInertia { get; set; }

        public bool IsStatic { get; set; }

        public bool Enabled { get; set; }

        public bool IgnoreGravity { get; set; }

        /// <summary>Drag force is -LinearDragCoefficient * LinearVelocity.</summary>
        public float LinearDragCoefficient { get; set; }

        /// <summary>The force applied since the last step (cleared by each step).</summary>
        public Vector2 Force
        {
            get { return _force; }
        }

        /// <summary>True when the body takes part in integration and contact response.</summary>
        internal bool Moves
        {
            get { return Enabled && !IsStatic; }
        }

        public void ApplyForce(Vector2 force)
        {
            _force += force;
        }

        /// <summary>Collected and applied at the start of the next step as a velocity change of impulse / Mass.</summary>
        public void ApplyImpulse(Vector2 impulse)
        {
            _impulse += impulse;
        }

        public void ApplyTorque(float torque)
        {
            _torque += torque;
        }

        /// <summary>
        /// Impulses, then gravity, drag and forces change the velocity (semi-implicit Euler); the
        /// collected forces are then cleared, also on bodies that do not move.
        /// </summary>
        internal void IntegrateVelocity(Vector2 gravity, float dt)
        {
            if (Moves)
            {
                LinearVelocity += _impulse / Mass;
                Vector2 force = _force - LinearDragCoefficient * LinearVelocity;
                if (!IgnoreGravity)
                {
                    force += gravity * Mass;
                }
                LinearVelocity += force / Mass * dt;
                AngularVelocity += _torque / MomentOfInertia * dt;
            }
            _force = Vector2.Zero;
            _impulse = Vector2.Zero;
            _torque = 0f;
        }

        internal void IntegratePosition(float dt)
        {
            if (Moves)
            {
                Position += LinearVelocity * dt;
                Rotation += AngularVelocity * dt;
            }
        }
    }
}
