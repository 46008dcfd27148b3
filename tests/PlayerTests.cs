using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Soldier.Projectiles;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// The players and their projectiles, played in a level (the tutorial) through GameRun.
    /// Each script notes what goes wrong and the test reports it all at the end.
    /// </summary>
    public class PlayerTests
    {
        private readonly List<string> _wrong = new List<string>();

        private static GameLevel Level
        {
            get { return Game.LEVELS["tutorial"]; }
        }

        private static Player P
        {
            get { return (Player)GameRun.Field(Level, "PlayerOne"); }
        }

        private static ProjectilesManager Shots
        {
            get { return (ProjectilesManager)GameRun.Field(Level, "_projectileManager"); }
        }

        private static Vector2 Velocity
        {
            get { return ((Body)GameRun.Field(P, "_personBody")).LinearVelocity; }
        }

        private void Check(bool right, string what)
        {
            if (!right)
            {
                _wrong.Add(what);
            }
        }

        /// <summary>
        /// Main menu, character select (moved right the given times; the soldier, the second, is
        /// unlocked first), the tutorial, its card skipped, then the player lands.
        /// </summary>
        private static GameRun Tutorial(GameRun run, int character)
        {
            run.ToMainMenu().Do(() => Game.SOLDIER = character == 1).Tap(Buttons.A).Wait(30);
            for (int i = 0; i < character; i++)
            {
                run.Tap(Buttons.DPadRight);
            }
            return run.Tap(Buttons.A).Wait(10).Tap(Buttons.A)
                .Until(() => Game.LEVELS.ContainsKey("tutorial"), 60 * 20, "the tutorial to load")
                .Wait(30).Tap(Buttons.A).Until(() => P.OnGround, 120, "the player to land");
        }

        private Projectile Pooled(string type)
        {
            return Shots.Projectiles.Last(p => p.GetType().Name == type);
        }

        [Fact]
        public void PlayerDropsOnlyAboveTheLimitAndRegainsEnergyByTime()
        {
            if (GameRun.Play(this, run =>
            {
                Tutorial(run, 0)
                    .Do(() => P.DropLimit = (int)P.Position.Y - 10).Press(Buttons.DPadDown).Wait(5).Press(Buttons.A).Wait(3)
                    .Do(() => Check(!((Timer)GameRun.Field(P, "_hangDropTimer")).Running, "drops through the floor below the drop limit"))
                    .Release(Buttons.A | Buttons.DPadDown).Wait(30)
                    .Do(() =>
                    {
                        FieldInfo energy = typeof(Player).GetField("_specialEnergy", BindingFlags.NonPublic | BindingFlags.Instance);
                        energy.SetValue(P, 50f);
                        // A 32 ms frame regains twice what a 16 ms frame does (0.3125).
                        P.Update(32f, Shots);
                        Check(Math.Abs(P.EnergyRemaining - 50.625f) < 0.01f, "regains " + (P.EnergyRemaining - 50f) + " in a 32 ms frame");
                    });
            }))
            {
                Assert.True(_wrong.Count == 0, string.Join("; ", _wrong));
            }
        }

        [Fact]
        public void SoldierAerialFiresItsFirstArrowWithinAQuarterSecond()
        {
            if (GameRun.Play(this, run =>
            {
                Tutorial(run, 1).Hold(Buttons.A, 14)
                    .Until(() => !P.OnGround && Math.Abs(Velocity.Y) < 400, 60, "the top of the jump").Tap(Buttons.X, 2)
                    .Until(() => Game.checkSoldierAerial, 5, "the aerial")
                    .Until(() => Shots.Projectiles.Any(p => p.Active && p.GetType().Name == "Arrow" && (bool)GameRun.Field(p, "Downward")),
                        15, "an aerial arrow within 15 frames");
            }))
            {
                Assert.Equal("SoldierPlayer", P.GetType().Name);
            }
        }

        /// <summary>
        /// A shuriken's launch force lasts its 10 s; a flame, poison ball and lightning ball face
        /// the way they are flipped, and unflipped again when the pool reuses them; a flipped
        /// arrow tilts; an arrow stops where it hits the door block; an enemy that separates
        /// from the ground a moment is on the ground again as it touches it.
        /// </summary>
        [Fact]
        public void ProjectilesKeepTimeFaceTheirWayAndStopWhereTheyHitAndEnemiesStandAgain()
        {
            Vector2 door = Vector2.Zero;
            Projectile arrow = null;
            Enemies.Enemy standing = null;
            if (GameRun.Play(this, run =>
            {
                Tutorial(run, 0).Do(() =>
                {
                    Shots.AddShuriken(new Vector2(P.Position.X, P.Position.Y - 150), false, Vector2.Zero, true);
                    Projectile star = Pooled("Shuriken");
                    // The pool passes seconds.
                    star.Update(10.5f);
                    Check(!((Timer)GameRun.Field(star, "_forceTimer")).Running && !((Body)GameRun.Field(star, "_body")).IgnoreGravity,
                        "the shuriken's force still runs after 10.5 s");
                    AddBalls(true);
                    Shots.AddFriendlyArrow(new Vector2(P.Position.X, P.Position.Y - 150), true, Vector2.Zero);
                }).Wait(5).Do(() =>
                {
                    Check(((Sprite)GameRun.Field(Pooled("Arrow"), "_sprite")).Rotation < 50f, "the flipped arrow does not tilt");
                    // Out of view, the balls went back to the pool.
                    AddBalls(false);
                    PhysicsSimulator physics = ((PhysicsManager)GameRun.Field(Level, "_physicsManager")).PhysicsSimulator;
                    door = new Vector2(P.Position.X + 300, P.Position.Y - 250);
                    Body block = BodyFactory.Instance.CreateRectangleBody(physics, 40f, 40f, 1f);
                    block.IsStatic = true;
                    block.Position = door;
                    Geom blockGeom = GeomFactory.Instance.CreateRectangleGeom(physics, block, 40f, 40f);
                    blockGeom.CollisionCategories = CollisionCategory.Cat13;
                    blockGeom.CollidesWith = CollisionCategory.Cat4;
                    Shots.AddFriendlyArrow(door, false, Vector2.Zero);
                    arrow = Pooled("Arrow");
                    standing = ((EnemyManager)GameRun.Field(Level, "_enemyManager")).Enemies.First(e => (bool)GameRun.Field(e, "_onGround"));
                    GameRun.Call(standing, "OnSeparation", null, null);
                }).Wait(5);
            }))
            {
                Check(Vector2.Distance(arrow.Position, door) < 50f, "the arrow is not where it hit the door block");
                Check((bool)GameRun.Field(standing, "_onGround"), "the enemy back on the ground is not on the ground");
                Assert.True(_wrong.Count == 0, string.Join("; ", _wrong));
            }
        }

        /// <summary>
        /// A flame, a poison ball and a lightning ball out of view above the player, flipped or
        /// not; each must face the way it was given.
        /// </summary>
        private void AddBalls(bool flip)
        {
            Vector2 far = new Vector2(P.Position.X, P.Position.Y - 3000);
            Shots.AddFire(far, flip, Vector2.Zero);
            Shots.AddPoisonBall(far, flip, Vector2.Zero);
            Shots.AddLightningBall(far, flip, Vector2.Zero);
            foreach (string ball in new[] { "Fire", "PoisonBall", "LightningBall" })
            {
                Check(((Animation)GameRun.Field(Pooled(ball), "_anim")).FlipHorizontal == flip, ball + (flip ? " flipped" : " reused unflipped") + " faces the wrong way");
            }
        }
    }
}
