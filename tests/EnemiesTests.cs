using System;
using System.Reflection;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// The enemies and bosses, played in a level through GameRun: each case puts an enemy beside
    /// the player in the guardless rescue level and watches what it does over the next frames.
    /// </summary>
    public class EnemiesTests
    {
        private static GameLevel Level { get { return Game.LEVELS[Game.LEVELFILE]; } }

        private static Player P { get { return (Player)GameRun.Field(Level, "PlayerOne"); } }

        private static EnemyManager Manager { get { return (EnemyManager)GameRun.Field(Level, "_enemyManager"); } }

        private static PhysicsManager Physics { get { return (PhysicsManager)GameRun.Field(Level, "_physicsManager"); } }

        /// <summary>The whole floor of the rescue level, from x 0 to 2290 and up to 300 above it.</summary>
        private static readonly Rectangle Floor = new Rectangle(0, 300, 2290, 300);

        private static Body BodyOf(Enemies.Enemy enemy)
        {
            return (Body)GameRun.Field(enemy, "_personBody");
        }

        private static bool Running(Enemies.Enemy enemy, string timer)
        {
            return ((Timer)GameRun.Field(enemy, timer)).Running;
        }

        /// <summary>
        /// Puts a ghost at an offset from the player, still and alerted, with its start point
        /// (from which it may stray 600) there too.
        /// </summary>
        private static void Place(Enemies.Enemy ghost, Vector2 offset)
        {
            ghost.Position = P.Position + offset;
            ghost.GetType().GetField("StartPos").SetValue(ghost, ghost.Position);
            BodyOf(ghost).LinearVelocity = Vector2.Zero;
            ghost.Active = true;
        }

        /// <summary>Calls a method of an enemy type the game keeps to itself.</summary>
        private static void Call(Enemies.Enemy enemy, string method)
        {
            enemy.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(enemy, null);
        }

        /// <summary>
        /// From the splash to the rescue level (level 5, no guards of its own) with its card
        /// skipped, the player standing at its start.
        /// </summary>
        private static GameRun ToRescue(GameRun run)
        {
            run.Do(() =>
            {
                Guide.SimulateTrialMode = false;
                Array.Fill(Game.LEVEL_COMPLETE, true, 0, 5);
            }).ToMainMenu().Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10);
            for (int i = 0; i < 5; i++)
            {
                run.Tap(Buttons.DPadRight);
            }
            return run.Tap(Buttons.A).Until(() => Game.LEVELS.ContainsKey(Game.LEVELFILE), 60 * 20, "the level to load")
                .Wait(5).Tap(Buttons.A).Until(() => P.OnGround, 60, "the player on the floor");
        }

        /// <summary>
        /// A ghost (a skeleton's, the skeleton far off): dead but still showing its death, it
        /// starts no charge beside the player; alive, it climbs toward a player above as fast as
        /// it drops toward one below, and after a charge to the left it is pushed back right.
        /// </summary>
        [Fact]
        public void GhostsChargeOnlyAliveClimbAsFastAsTheyDropAndArePushedBackAfterACharge()
        {
            Enemies.Enemy ghost = null;
            float climb = 0;
            GameRun.Play(this, run =>
            {
                ToRescue(run).Do(() =>
                {
                    ghost = Manager.AddSkeleton(new Vector2(2100, 540), new Rectangle(1900, 300, 380, 300), "Skeleton", Physics);
                    Place(ghost, new Vector2(100, 0));
                }).Wait(3).Do(() => Assert.False(Running(ghost, "_chargeTimer"), "a dead ghost charged"));
                run.Do(() =>
                {
                    Call(ghost, "Setup");
                    Place(ghost, new Vector2(0, 250));
                }).Wait(20).Do(() =>
                {
                    climb = -BodyOf(ghost).LinearVelocity.Y;
                    Place(ghost, new Vector2(0, -250));
                }).Wait(20).Do(() => Assert.InRange(climb, BodyOf(ghost).LinearVelocity.Y * 0.9f, BodyOf(ghost).LinearVelocity.Y * 1.1f));
                run.Do(() => Place(ghost, new Vector2(140, 0))).Until(() => Running(ghost, "_chargeCooldown"), 60, "the charge to end").Wait(30)
                    .Do(() => Assert.True(BodyOf(ghost).LinearVelocity.X > 0, "the ghost kept going left"));
            });
        }

        /// <summary>
        /// An archer the player walks up to within 250 runs away from him; a ranger standing in
        /// its 400 to 500 band turns to face him.
        /// </summary>
        [Fact]
        public void ArchersFleeFromThePlayerAndRangersFaceHimWhenTheyStop()
        {
            Enemies.Enemy archer = null;
            Enemies.Enemy ranger = null;
            GameRun.Play(this, run =>
            {
                ToRescue(run).Do(() =>
                {
                    archer = Manager.AddArcher(P.Position + new Vector2(200, -10), Rectangle.Empty, Floor, "Archer", Physics);
                }).Wait(40).Do(() =>
                {
                    Assert.True(archer.Position.X > P.Position.X + 230, "the archer ran at the player");
                    archer.Health = 0;
                    ranger = Manager.AddRanger(P.Position + new Vector2(450, -10), Rectangle.Empty, Floor, "Ranger", Physics);
                    ranger.Active = true;
                }).Wait(20).Do(() => Assert.True((bool)GameRun.Field(ranger, "_flipSprite"), "the ranger faced away"));
            });
        }

        /// <summary>
        /// An elite and then a risen skeleton come at the player and wind up their blow only once
        /// they stand still beside him, not while still running in: the speed is the one the
        /// enemy had as the frame of its wind-up began.
        /// </summary>
        [Fact]
        public void ElitesAndSkeletonsWindUpOnlyStandingStill()
        {
            Enemies.Enemy enemy = null;
            float speed = 0;
            Func<bool> windUp = () =>
            {
                bool started = Running(enemy, "_attackWarningTimer");
                speed = started ? speed : BodyOf(enemy).LinearVelocity.X;
                return started;
            };
            Action standing = () => Assert.InRange(speed, -1f, 1f);
            GameRun.Play(this, run =>
            {
                ToRescue(run).Do(() =>
                {
                    enemy = Manager.AddElite(P.Position + new Vector2(300, -10), Rectangle.Empty, new Rectangle(0, 300, 2290, 400), "Elite", Physics);
                }).Until(windUp, 60 * 5, "the elite's wind-up").Do(standing).Do(() =>
                {
                    enemy.Health = 0;
                    enemy = Manager.AddSkeleton(P.Position + new Vector2(400, -10), Floor, "Skeleton", Physics);
                    enemy = Manager.Enemies[Manager.Enemies.Count - 2];
                }).Until(windUp, 60 * 8, "the skeleton's wind-up").Do(standing);
            });
        }

        /// <summary>An elite hidden when the level is reset comes back standing where it began.</summary>
        [Fact]
        public void AnEliteHiddenAtAResetComesBackVisible()
        {
            Enemies.Enemy elite = null;
            GameRun.Play(this, run =>
            {
                ToRescue(run).Do(() =>
                {
                    elite = Manager.AddElite(P.Position + new Vector2(600, -10), Rectangle.Empty, new Rectangle(0, 300, 2290, 400), "Elite", Physics);
                }).Wait(30).Do(() => Call(elite, "_vanapp")).Wait(2).Do(() =>
                {
                    Assert.True((bool)GameRun.Field(elite, "_vanished"));
                    Manager.Reset();
                }).Wait(5).Do(() => Assert.False((bool)GameRun.Field(elite, "_vanished"), "the elite stayed hidden"));
            });
        }

        /// <summary>
        /// A spear carrier more than 50 past the right edge of his zone is knocked away once when
        /// he lands, and then lies where he falls.
        /// </summary>
        [Fact]
        public void ASpearLeavingHisZoneIsKnockedAwayOnce()
        {
            Enemies.Enemy spear = null;
            int launches = 0;
            int frames = 0;
            GameRun.Play(this, run =>
            {
                ToRescue(run).Do(() =>
                {
                    spear = Manager.AddSpear(new Vector2(1000, 530), Rectangle.Empty, new Rectangle(600, 300, 300, 300), "Spear", Physics);
                }).Until(() => spear.Health <= 0, 60, "the knock-away").Wait(180).Until(() =>
                {
                    launches += BodyOf(spear).LinearVelocity.Y < -400 ? 1 : 0;
                    return ++frames >= 120;
                }).Do(() => Assert.Equal(0, launches));
            });
        }
    }
}
