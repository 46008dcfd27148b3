// Stand-in for Farseer Physics 2.x (not served by any registry): a small working replacement
// written from the game's own calls.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics
{
    /// <summary>
    /// The world holding every body and geom the factories made. Nothing is ever removed: the game
    /// parks unused bodies far away (even at infinity) instead, so every pair is simply tested.
    /// </summary>
    public class PhysicsSimulator
    {
        /// <summary>
        /// Contact response leaves this much penetration, so a resting body still touches in the
        /// next step instead of separating and landing again every other step.
        /// </summary>
        private const float AllowedPenetration = 0.5f;

        private static readonly ContactList _noContacts = new ContactList();

        private readonly List<Body> _bodies = new List<Body>();
        private readonly List<Geom> _geoms = new List<Geom>();
        private HashSet<(Geom, Geom)> _touching = new HashSet<(Geom, Geom)>();

        public PhysicsSimulator(Vector2 gravity)
        {
            Gravity = gravity;
        }

        /// <summary>Acceleration in pixels per second squared.</summary>
        public Vector2 Gravity { get; set; }

        internal void Add(Body body)
        {
            _bodies.Add(body);
        }

        internal void Add(Geom geom)
        {
            _geoms.Add(geom);
        }

        /// <summary>
        /// One step of dtSeconds: collision tests and callbacks at the positions the game set, then
        /// velocities, then contact response, then positions.
        /// </summary>
        public void Update(float dtSeconds)
        {
            List<(Geom, Geom)> contacts = Collide();
            foreach (Body body in _bodies)
            {
                body.IntegrateVelocity(Gravity, dtSeconds);
            }
            foreach ((Geom a, Geom b) in contacts)
            {
                Respond(a, b);
            }
            foreach (Body body in _bodies)
            {
                body.IntegratePosition(dtSeconds);
            }
        }

        /// <summary>
        /// Tests every pair, fires OnCollision on both geoms of each touching pair and OnSeparation
        /// on pairs that stopped touching. Returns the pairs that want contact response.
        /// </summary>
        private List<(Geom, Geom)> Collide()
        {
            HashSet<(Geom, Geom)> touching = new HashSet<(Geom, Geom)>();
            List<(Geom, Geom)> respond = new List<(Geom, Geom)>();
            for (int i = 0; i < _geoms.Count; i++)
            {
                for (int j = i + 1; j < _geoms.Count; j++)
                {
                    Geom a = _geoms[i];
                    Geom b = _geoms[j];
                    // Pairs that become invalid are dropped without OnSeparation.
                    if (!CanPair(a, b))
                    {
                        continue;
                    }
                    bool wasTouching = _touching.Contains((a, b));
                    if (!wasTouching && !(a.CollisionEnabled && b.CollisionEnabled))
                    {
                        continue;
                    }
                    if (a.Overlaps(b, out _, out _))
                    {
                        touching.Add((a, b));
                        // Both handlers always run; either may refuse the contact response.
                        bool accepted = a.Collided(b, _noContacts) & b.Collided(a, _noContacts);
                        if (accepted && a.CollisionResponseEnabled && b.CollisionResponseEnabled)
                        {
                            respond.Add((a, b));
                        }
                    }
                    else if (wasTouching)
                    {
                        a.Separated(b);
                        b.Separated(a);
                    }
                }
            }
            _touching = touching;
            return respond;
        }

        /// <summary>
        /// A pair needs two enabled bodies, not both static, and either geom's category in the
        /// other's mask (one side is enough).
        /// </summary>
        private static bool CanPair(Geom a, Geom b)
        {
            if (!a.Body.Enabled || !b.Body.Enabled || (a.Body.IsStatic && b.Body.IsStatic))
            {
                return false;
            }
            return (a.CollisionCategories & b.CollidesWith) != 0 || (b.CollisionCategories & a.CollidesWith) != 0;
        }

        /// <summary>
        /// Pushes the moving bodies apart along the shortest way out, shared by inverse mass, and
        /// cancels their approaching normal velocity: no friction, no bounce. Tested again at the
        /// current positions, because a handler may have moved a body.
        /// </summary>
        private static void Respond(Geom a, Geom b)
        {
            float inverseA = a.Body.Moves ? 1f / a.Body.Mass : 0f;
            float inverseB = b.Body.Moves ? 1f / b.Body.Mass : 0f;
            float inverseSum = inverseA + inverseB;
            if (inverseSum == 0f || !a.Overlaps(b, out Vector2 normal, out float depth))
            {
                return;
            }
            float push = Math.Max(depth - AllowedPenetration, 0f) / inverseSum;
            a.Body.Position += normal * push * inverseA;
            b.Body.Position -= normal * push * inverseB;
            float approach = Vector2.Dot(a.Body.LinearVelocity - b.Body.LinearVelocity, normal);
            if (approach < 0f)
            {
                float impulse = -approach / inverseSum;
                a.Body.LinearVelocity += normal * impulse * inverseA;
                b.Body.LinearVelocity -= normal * impulse * inverseB;
            }
        }
    }
}
