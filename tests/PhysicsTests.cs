/*
 * Checks the physics engine's collision filtering, contact callbacks, resting contact, impulses,
 * forces and drag in the game's pixel units. Each test builds shapes on its own simulator through
 * helpers that copy the game's ground, foot and box setups. It then advances the simulator in
 * fixed sixtieth-of-a-second steps and asserts on positions, velocities and how often the
 * collision and separation handlers ran. xUnit makes a new class instance for each test case, so
 * no bodies carry over between tests.
 */
using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// The physics replacement's rules the game rests on, in the game's
    /// units: pixels, gravity (0, 2000), 60 steps a second.
    /// </summary>
    public class PhysicsTests
    {
        /// <summary>
        /// One fixed step in seconds; gravity adds 2000 * Dt, about 33.33 px/s, to a falling body
        /// each step.
        /// </summary>
        private const float Dt = 1f / 60f;

        /// <summary>Top of the ground strip made by <see cref="Ground"/>.</summary>
        private const float GroundTop = -12.5f;

        private readonly PhysicsSimulator _sim = new PhysicsSimulator(new Vector2(0f, 2000f));

        private void Step(int steps)
        {
            for (int i = 0; i < steps; i++)
            {
                // Tests count handler calls per step, so each Update must be exactly one Dt step.
                _sim.Update(Dt);
            }
        }

        private Geom Box(Vector2 position, float width, float height, float mass)
        {
            // The body is centred on position, so the box reaches width / 2 and height / 2 either
            // side of it.
            Body body = BodyFactory.Instance.CreateRectangleBody(_sim, width, height, mass);
            body.Position = position;
            return GeomFactory.Instance.CreateRectangleGeom(_sim, body, width, height);
        }

        /// <summary>A static ground strip as GameLevel makes it: 400 by 25 at the origin, Cat1|Cat8 / Cat2|Cat7.</summary>
        private Geom Ground()
        {
            // The mass does not matter once the body is static; the strip spans y -12.5 to 12.5.
            Geom ground = Box(Vector2.Zero, 400f, 25f, 100f);
            ground.Body.IsStatic = true;
            // Assuming CatN is bit N-1, the categories are 0x1 | 0x80 and the mask below is 0x2 |
            // 0x40, which the theory rows are read against.
            ground.CollisionCategories = CollisionCategory.Cat1 | CollisionCategory.Cat8;
            ground.CollidesWith = CollisionCategory.Cat2 | CollisionCategory.Cat7;
            return ground;
        }

        /// <summary>A person's foot as Person makes it: circle r 10, mass 10, drag 50, Cat2 / Cat1.</summary>
        private Geom Foot(Vector2 position)
        {
            Body body = BodyFactory.Instance.CreateCircleBody(_sim, 10f, 12f);
            // This overrides the factory mass of 12, so the foot weighs 10.
            body.Mass = 10f;
            body.LinearDragCoefficient = 50f;
            body.Position = position;
            Geom foot = GeomFactory.Instance.CreateCircleGeom(_sim, body, 10f, 12, 16f);
            foot.CollisionCategories = CollisionCategory.Cat2;
            foot.CollidesWith = CollisionCategory.Cat1;
            return foot;
        }

        /// <summary>
        /// 0x8 with mask 0x14801 passes only through its own 0x1 bit, 0x40 passes only through the
        /// ground's mask, and 0x200000 with mask 0x4 meets neither side.
        /// </summary>
        [Theory]
        [InlineData(0x2, 0x1, false, true, true, true)]         // foot: both sides accept
        [InlineData(0x8, 0x14801, false, true, true, true)]     // friendly shuriken: only its mask holds Cat1
        [InlineData(0x40, 0x400, false, true, true, true)]      // climb sensor: only the ground's mask holds Cat7
        [InlineData(0x200000, 0x4, false, true, true, false)]   // boss projectile: neither side
        [InlineData(0x2, 0x1, true, true, true, false)]         // both bodies static
        [InlineData(0x2, 0x1, false, false, true, false)]       // body disabled
        [InlineData(0x2, 0x1, false, true, false, false)]       // CollisionEnabled off
        public void PairIsTestedWhenEitherSideAcceptsAndBothAreLive(int category, int mask, bool isStatic,
            bool enabled, bool collisionEnabled, bool expected)
        {
            Geom ground = Ground();
            // The box spans y -17.5 to -2.5, so it already overlaps the ground top at -12.5 before
            // the first step.
            Geom other = Box(new Vector2(0f, -10f), 15f, 15f, 0.1f);
            other.CollisionCategories = (CollisionCategory)category;
            other.CollidesWith = (CollisionCategory)mask;
            other.Body.IsStatic = isStatic;
            other.Body.Enabled = enabled;
            other.CollisionEnabled = collisionEnabled;
            int calls = 0;
            ground.OnCollision += (g1, g2, contacts) => { calls++; return true; };
            other.OnCollision += (g1, g2, contacts) => { calls++; return true; };

            Step(1);

            // A tested pair calls both geoms' handlers once in the single step, so the only
            // outcomes are 2 or 0.
            Assert.Equal(expected ? 2 : 0, calls);
        }

        [Theory]
        [InlineData(true, 10f)]    // a person's foot
        [InlineData(false, 21.5f)] // the gold bag, 51 by 43
        public void FallingBodyLandsRestsAndReportsContactUntilItLeaves(bool circle, float halfHeight)
        {
            Geom ground = Ground();
            // The foot rests at -12.5 - 10 = -22.5 and the 51 by 43 bag at -12.5 - 21.5 = -34.
            Geom mover = circle ? Foot(new Vector2(0f, -100f)) : Box(new Vector2(0f, -100f), 51f, 43f, 5f);
            mover.CollisionCategories = CollisionCategory.Cat2;
            mover.CollidesWith = CollisionCategory.Cat1;
            int moverCalls = 0, groundCalls = 0, moverSeparations = 0, groundSeparations = 0;
            mover.OnCollision += (g1, g2, contacts) =>
            {
                // Each geom's handler receives itself as the first argument and the other geom
                // second.
                Assert.Same(mover, g1);
                Assert.Same(ground, g2);
                moverCalls++;
                return true;
            };
            ground.OnCollision += (g1, g2, contacts) => { Assert.Same(ground, g1); groundCalls++; return true; };
            mover.OnSeparation += (g1, g2) => { Assert.Same(mover, g1); moverSeparations++; };
            ground.OnSeparation += (g1, g2) => groundSeparations++;

            // The first second lets the body fall and settle; the counters are then reset, so the
            // next 60 steps measure resting contact only.
            Step(60);
            moverCalls = 0;
            groundCalls = 0;
            Step(60);

            // Resting on top, still, touching in every step and never separating.
            Assert.InRange(mover.Body.Position.Y, GroundTop - halfHeight - 1f, GroundTop - halfHeight + 1f);
            Assert.InRange(mover.Body.LinearVelocity.Y, -1f, 1f);
            Assert.Equal(60, moverCalls);
            Assert.Equal(60, groundCalls);
            Assert.Equal(0, moverSeparations + groundSeparations);
            // A static ground is never pushed by the contacts it resolves.
            Assert.Equal(Vector2.Zero, ground.Body.Position);

            // CollisionEnabled off (a jump) keeps the touching pair until it separates.
            mover.CollisionEnabled = false;
            // The pair that already touches is still reported for one more step, so the count
            // reaches 61.
            Step(1);
            Assert.Equal(61, moverCalls);
            mover.Body.Position = new Vector2(0f, -200f);
            // With the body 200 px above, the pair ends: no further calls and exactly one
            // separation on each side.
            Step(2);
            Assert.Equal(61, moverCalls);
            Assert.Equal(1, moverSeparations);
            Assert.Equal(1, groundSeparations);
        }

        [Theory]
        [InlineData(false, true)] // response off (sensors, projectiles)
        [InlineData(true, false)] // a handler refusing the contact
        public void BodyFallsThroughWithoutContactResponse(bool responseEnabled, bool handlerAnswer)
        {
            // The ground only needs to exist in the simulator, so its return value is dropped.
            Ground();
            Geom box = Box(new Vector2(0f, -100f), 15f, 15f, 0.1f);
            box.CollisionCategories = CollisionCategory.Cat2;
            box.CollidesWith = CollisionCategory.Cat1;
            box.CollisionResponseEnabled = responseEnabled;
            int calls = 0;
            // The handler's answer decides whether the contact is resolved; false lets the box
            // pass like a disabled response.
            box.OnCollision += (g1, g2, contacts) => { calls++; return handlerAnswer; };

            Step(60);

            Assert.True(calls > 0);
            // Free fall for one second covers roughly 1000 px, so y > 100 means the box went below
            // the ground's bottom at 12.5.
            Assert.True(box.Body.Position.Y > 100f);
        }

        [Fact]
        public void ImpulsesForcesAndDragChangeOnlyMovingBodies()
        {
            // Shuriken: force 750 on mass .1 with drag 1 and no gravity tends to 750 px/s.
            Geom shuriken = Box(Vector2.Zero, 15f, 15f, 0.1f);
            // With drag opposing velocity, the terminal speed is force / drag = 750 / 1 = 750 px/s
            // whatever the mass.
            shuriken.Body.LinearDragCoefficient = 1f;
            shuriken.Body.IgnoreGravity = true;
            // Knockback (5000, -8000) on mass 10 is (500, -800) px/s, then gravity adds its share.
            Geom person = Box(Vector2.Zero, 20f, 20f, 10f);
            person.Body.LinearDragCoefficient = 0f;
            // 5000 / 10 = 500 and -8000 / 10 = -800, then one step of gravity gives a Y velocity
            // of -800 + 33.33 = -766.67.
            person.Body.ApplyImpulse(new Vector2(5000f, -8000f));
            Geom parked = Box(Vector2.Zero, 15f, 15f, 0.1f);
            // Static and disabled bodies must ignore impulses, forces and gravity, so both stay at
            // the origin.
            parked.Body.IsStatic = true;
            parked.Body.ApplyImpulse(new Vector2(5000f, 0f));
            parked.Body.ApplyForce(new Vector2(5000f, 0f));
            Geom disabled = Box(Vector2.Zero, 15f, 15f, 0.1f);
            disabled.Body.Enabled = false;
            foreach (Geom geom in new[] { shuriken, person, parked, disabled })
            {
                // All four boxes overlap at the origin, so collisions are switched off to keep
                // contacts out of the velocity checks.
                geom.CollisionEnabled = false;
            }

            Step(1);
            Assert.Equal(500f, person.Body.LinearVelocity.X, 3);
            Assert.Equal(-800f + 2000f * Dt, person.Body.LinearVelocity.Y, 3);
            for (int i = 0; i < 180; i++)
            {
                shuriken.Body.ApplyForce(new Vector2(750f, 0f));
                Step(1);
            }

            Assert.InRange(shuriken.Body.LinearVelocity.X, 749f, 751f);
            // IgnoreGravity keeps Y exactly zero, so an exact equality check works.
            Assert.Equal(0f, shuriken.Body.LinearVelocity.Y);
            Assert.Equal(Vector2.Zero, parked.Body.Position);
            Assert.Equal(Vector2.Zero, parked.Body.LinearVelocity);
            Assert.Equal(Vector2.Zero, disabled.Body.Position);
        }

        [Fact]
        public void BodiesParkedFarAwayDoNotBreakAStep()
        {
            Ground();
            Geom foot = Foot(new Vector2(0f, -50f));
            Vector2[] parking =
            {
                new Vector2(float.NegativeInfinity), new Vector2(float.PositiveInfinity),
                new Vector2(float.MinValue), new Vector2(99999f)
            };
            Geom[] parked = new Geom[parking.Length * 2];
            // i / 2 places two dynamic boxes at each of the four spots, so each pair overlaps and
            // is tested.
            for (int i = 0; i < parked.Length; i++)
            {
                // Two dynamic boxes at each spot, colliding with everything.
                parked[i] = Box(parking[i / 2], 15f, 15f, 0.1f);
            }

            Step(60);

            // The foot started at -50 must still land near -22.5 despite the eight far-off bodies
            // in the same step.
            Assert.InRange(foot.Body.Position.Y, GroundTop - 11f, GroundTop - 9f);
            foreach (Geom geom in parked)
            {
                // Only NaN is rejected; bodies parked at infinity may keep infinite positions.
                Assert.False(float.IsNaN(geom.Body.Position.X) || float.IsNaN(geom.Body.Position.Y));
                Assert.False(float.IsNaN(geom.Body.LinearVelocity.X) || float.IsNaN(geom.Body.LinearVelocity.Y));
            }
        }
    }
}
