using System;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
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

        private static Body BodyOf(Person person)
        {
            return (Body)GameRun.Field(person, "_personBody");
        }

        private static bool Running(Enemies.Enemy enemy, string timer)
        {
            return ((Timer)GameRun.Field(enemy, timer)).Running;
        }

        /// <summary>
        /// Puts a flyer at an offset from the player, still (and alerted, if an enemy), with a
        /// ghost's start point (from which it may stray 600) there too.
        /// </summary>
        private static void Place(Person flyer, Vector2 offset)
        {
            flyer.Position = P.Position + offset;
            flyer.GetType().GetField("StartPos")?.SetValue(flyer, flyer.Position);
            BodyOf(flyer).LinearVelocity = Vector2.Zero;
            if (flyer is Enemies.Enemy enemy)
            {
                enemy.Active = true;
            }
        }

        /// <summary>
        /// A flyer 250 below the player climbs toward him for 20 frames, then 250 above him drops
        /// for as long: it must reach the same speed both ways.
        /// </summary>
        private static GameRun ClimbThenDrop(GameRun run, Func<Person> flyer)
        {
            float climb = 0;
            return run.Do(() => Place(flyer(), new Vector2(0, 250))).Wait(20).Do(() =>
            {
                climb = -BodyOf(flyer()).LinearVelocity.Y;
                Place(flyer(), new Vector2(0, -250));
            }).Wait(20).Do(() => Assert.InRange(climb, BodyOf(flyer()).LinearVelocity.Y * 0.9f, BodyOf(flyer()).LinearVelocity.Y * 1.1f));
        }

        /// <summary>From the splash to a level (GameRun.ToLevel), with the player standing at its start.</summary>
        private static GameRun ToLevel(GameRun run, int level)
        {
            return run.ToLevel(level).Until(() => P.OnGround, 60, "the player on the floor");
        }

        /// <summary>The rescue level (level 5), which has no guards of its own.</summary>
        private static GameRun ToRescue(GameRun run)
        {
            return ToLevel(run, 5);
        }

        /// <summary>
        /// The spectre boss, woken by the player walking into its hall, climbs toward him as
        /// fast as it drops.
        /// </summary>
        [Fact]
        public void TheSpectreBossClimbsAsFastAsItDrops()
        {
            GameRun.Play(this, run => ClimbThenDrop(ToLevel(run, 12).Press(Buttons.DPadRight)
                .Until(() => P.Position.X > 450, 60 * 10, "the hall").Release(Buttons.DPadRight).Wait(10),
                () => (Person)GameRun.Field(Level, "_boss")));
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
            GameRun.Play(this, run =>
            {
                ToRescue(run).Do(() =>
                {
                    ghost = Manager.AddSkeleton(new Vector2(2100, 540), new Rectangle(1900, 300, 380, 300), "Skeleton", Physics);
                    Place(ghost, new Vector2(100, 0));
                }).Wait(3).Do(() => Assert.False(Running(ghost, "_chargeTimer"), "a dead ghost charged"));
                ClimbThenDrop(run.Do(() => GameRun.Call(ghost, "Setup")), () => ghost);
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

        /// <summary>
        /// While the player swings away: an alerted grunt running at him from 250 to his left
        /// (inside the 100 to 300 it jumps from) jumps; an elite held in the air 150 to his right,
        /// its back-off cooldown over, starts no jump there.
        /// </summary>
        [Fact]
        public void GruntsJumpFromTheirRangeAndElitesNotInMidAir()
        {
            Enemies.Enemy enemy = null;
            bool jumped = false;
            int frames = 0;
            Func<Buttons> swing = () => frames % 10 < 3 ? Buttons.X : 0;
            Func<float, bool, bool> hold = (x, inAir) =>
            {
                Body body = BodyOf(enemy);
                body.Position = new Vector2(P.Position.X + x, inAir ? P.Position.Y : body.Position.Y);
                body.LinearVelocity = inAir ? Vector2.Zero : body.LinearVelocity;
                jumped |= Running(enemy, "_jumpTimer");
                return ++frames % 90 == 0;
            };
            Action alert = () =>
            {
                ((Timer)GameRun.Field(enemy, "_waitTimerCooldown")).ElapsedTime = 1000;
                enemy.Active = true;
                enemy.PlayerPosition = P.Position;
            };
            GameRun.Play(this, run =>
            {
                ToRescue(run).Press(Buttons.DPadRight).Until(() => P.Position.X > 700).Release(Buttons.DPadRight).Do(() =>
                {
                    enemy = Manager.AddLightNinja(P.Position + new Vector2(-250, -10), Rectangle.Empty, Floor, "Light Ninja", Physics);
                }).Until(() => (bool)GameRun.Field(enemy, "_onGround"), 60, "the grunt to land").Do(alert)
                    .Steer(swing, () => hold(-250, false)).Do(() => Assert.True(jumped, "the grunt did not jump"));
                run.Do(() =>
                {
                    enemy.Health = 0;
                    enemy = Manager.AddElite(P.Position + new Vector2(150, 0), Rectangle.Empty, new Rectangle(0, 300, 2290, 400), "Elite", Physics);
                    alert();
                    jumped = false;
                }).Steer(swing, () => hold(150, true)).Do(() => Assert.False(jumped, "the elite jumped in mid-air"));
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
                    elite.PlayerPosition = P.Position;
                }).Wait(30).Do(() => GameRun.Call(elite, "_vanishOrAppear")).Wait(2).Do(() =>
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
