using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// Levels 2, 4, 5, 7, 8 and 10 and the two character unlocks, each started from level select
    /// and played with the pad stand-in; the scripts steer by the player's position.
    /// </summary>
    public class LevelsPart2Tests
    {
        /// <summary>A field of the level being played.</summary>
        private static object Field(string name)
        {
            return GameRun.Field(Game.LEVELS[Game.LEVELFILE], name);
        }

        private static Player P { get { return (Player)Field("PlayerOne"); } }

        private static float X { get { return P.Position.X; } }

        /// <summary>
        /// Waits for the win, then Jump claims the medal (when earned) and Jump leaves the level.
        /// </summary>
        private static GameRun Exit(GameRun run, int level, bool medal)
        {
            run.Until(() => (bool)Field("_levelWin"), 60 * 5, "the win").Wait(100);
            if (medal)
            {
                run.Tap(Buttons.A).Wait(10);
            }
            return run.Tap(Buttons.A).Until(() => Game.LEVEL_COMPLETE[level], 60, "the level's exit");
        }

        /// <summary>Walking left, Use lights each fire as the player passes it.</summary>
        private static GameRun LightTheFires(GameRun run)
        {
            run.Press(Buttons.DPadLeft).Until(() => X < 4640).Tap(Buttons.Y)
                .Until(() => X < 4440).Tap(Buttons.Y).Until(() => X < 4240).Tap(Buttons.Y);
            return run.Release(Buttons.DPadLeft);
        }

        /// <summary>
        /// Use at each well as the player passes it: the first on the start floor, the third up
        /// three running jumps, the second after the drop to the bottom floor and back, the
        /// fourth up four more jumps.
        /// </summary>
        [Fact]
        public void FourWellsCleansedWithUseWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run =>
            {
                run.ToLevel(2).Press(Buttons.DPadRight).Until(() => X > 595).Tap(Buttons.Y)
                    .Until(() => X > 3450).Tap(Buttons.A).Until(() => P.OnGround && X > 3750).Tap(Buttons.A)
                    .Until(() => P.OnGround && X > 4050).Tap(Buttons.A).Until(() => P.OnGround && X > 4460).Tap(Buttons.Y)
                    .Until(() => P.OnGround && P.Position.Y > 400, 60 * 5, "the bottom floor");
                run.Release(Buttons.DPadRight).Press(Buttons.DPadLeft).Until(() => X < 4045).Tap(Buttons.Y);
                run.Release(Buttons.DPadLeft).Press(Buttons.DPadRight)
                    .Until(() => X > 5250).Tap(Buttons.A).Until(() => P.OnGround && X > 5550).Tap(Buttons.A)
                    .Until(() => P.OnGround && X > 5850).Tap(Buttons.A).Until(() => P.OnGround && X > 6150).Tap(Buttons.A)
                    .Until(() => P.OnGround && X > 6685).Tap(Buttons.Y);
                Exit(run.Release(Buttons.DPadRight), 2, true);
            }))
            {
                Assert.True(Game.MEDAL_GOT[1]);
            }
        }

        [Fact]
        public void FiresLitWithUseWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run => Exit(LightTheFires(run.ToLevel(4)), 4, true)))
            {
                Assert.True(Game.MEDAL_GOT[3]);
                Assert.False(Game.SOLDIER);
            }
        }

        /// <summary>
        /// A shuriken costs the medal; Use by the hidden soldier unlocks him, Jump closes his
        /// picture, the win saves him, and character select then offers him for a level.
        /// </summary>
        [Fact]
        public void SoldierUnlockedInFiresIsSavedAndPlays()
        {
            Cue buyMusic = null;
            if (GameRun.Play(this, run =>
            {
                run.ToLevel(4).Do(() => buyMusic = (Cue)GameRun.Field(GameRun.CurrentState(), "_buyMusic"))
                    .Wait(90).Tap(Buttons.RightShoulder).Wait(30).Press(Buttons.DPadRight)
                    .Until(() => X > 5000).Hold(Buttons.A, 25)
                    .Until(() => P.OnGround && P.Position.Y < -1300).Until(() => X > 5270).Tap(Buttons.Y);
                run.Release(Buttons.DPadRight)
                    .Until(() => Game.SOLDIER && (bool)Field("_showUnlock"), 10, "the unlock picture")
                    .Tap(Buttons.A).Do(() => Assert.False((bool)Field("_showUnlock")));
                Exit(LightTheFires(run), 4, false).Wait(60)
                    .Tap(Buttons.B).Wait(60).Tap(Buttons.A).Wait(30).Tap(Buttons.DPadRight).Tap(Buttons.A).Wait(10)
                    .Tap(Buttons.DPadLeft).Tap(Buttons.A)
                    .Until(() => !Game.LEVELS["fires"].GetMeOut, 60 * 20, "fires again")
                    // The second play session stopped the first one's buy music, which the audio
                    // engine then no longer keeps among its cues.
                    .Do(() => Assert.DoesNotContain(buyMusic, (List<Cue>)GameRun.Field(GameRun.Field(Kapow.AudioManager.Instance, "_engine"), "ActiveCues")))
                    .Wait(5).Tap(Buttons.A);
                run.Press(Buttons.DPadLeft).Until(() => X < 4700, 60 * 3, "the soldier to walk");
            }))
            {
                Assert.Equal("Soldier", Game.CHAR);
                Assert.Equal("SoldierPlayer", P.GetType().Name);
                Assert.False(Game.MEDAL_GOT[3]);
                Assert.Equal("True", File.ReadAllLines(GameRun.SaveFile)[14]);
            }
        }

        /// <summary>A guard added and the level restarted: the medal waits for him.</summary>
        [Fact]
        public void FiveCagesSmashedWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run =>
            {
                Enemies.Enemy guard = null;
                run.ToLevel(5).Do(() =>
                {
                    guard = ((EnemyManager)Field("_enemyManager")).AddLightNinja(new Vector2(2200, 545), new Rectangle(2100, 575, 160, 25),
                        new Rectangle(2100, 350, 160, 300), "guard", (Kapow.Kapow2D.PhysicsManager)Field("_physicsManager"));
                    Game.LEVELS[Game.LEVELFILE].Reload();
                }).Wait(3).Do(() =>
                {
                    Assert.True((bool)Field("medalLocked"));
                    guard.Health = 0;
                });
                run.Press(Buttons.DPadRight);
                foreach (int cage in new[] { 550, 850, 1150, 1450, 1750 })
                {
                    run.Until(() => X > cage - 70).Tap(Buttons.X);
                }
                Exit(run.Release(Buttons.DPadRight), 5, true);
            }))
            {
                Assert.True(Game.MEDAL_GOT[4]);
            }
        }

        /// <summary>
        /// From the start: Use picks up the first bag and Use while running throws it into the drop
        /// zone; once it falls again Use picks up the second (a bag still rising when another is
        /// picked up keeps its collision off and drops through the floor), which is carried there
        /// and dropped with Use.
        /// </summary>
        private static GameRun DeliverTheGold(GameRun run)
        {
            run.Press(Buttons.DPadRight).Until(() => X > -750).Tap(Buttons.Y).Until(() => X > -560).Tap(Buttons.Y)
                .Until(() => ((List<Holdables.Holdable>)Field("_holdables"))[0]._body.LinearVelocity.Y > 0)
                .Tap(Buttons.Y).Until(() => X > -300);
            return run.Release(Buttons.DPadRight).Until(() => P.MoveSpeed.X < 20).Tap(Buttons.Y);
        }

        [Fact]
        public void GoldThrownAndDroppedInTheDropZoneWinsTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run => Exit(DeliverTheGold(run.ToLevel(7)), 7, true)))
            {
                Assert.True(Game.MEDAL_GOT[6]);
                Assert.False(Game.HELBEARD);
            }
        }

        /// <summary>
        /// Down the stair to hidden Helbeard, Use unlocks him and Jump closes his picture; a fall
        /// off the world ends the run, Jump restarts the level, the gold is delivered and the win
        /// saves him; character select then offers him for the next level.
        /// </summary>
        [Fact]
        public void HelbeardUnlockedInStealGoldIsSavedAndPlays()
        {
            if (GameRun.Play(this, run =>
            {
                run.ToLevel(7).Press(Buttons.DPadRight)
                    .Until(() => P.Position.Y > 1600 && X > 2870, 60 * 15, "Helbeard's floor").Tap(Buttons.Y);
                run.Release(Buttons.DPadRight)
                    .Until(() => Game.HELBEARD && (bool)Field("_showUnlock"), 10, "the unlock picture")
                    .Tap(Buttons.A).Do(() => Assert.False((bool)Field("_showUnlock")));
                run.Press(Buttons.DPadRight).Until(() => (bool)Field("_gameOver"), 60 * 5, "the fall out");
                run.Release(Buttons.DPadRight).Wait(70).Tap(Buttons.A)
                    .Until(() => !(bool)Field("_gameOver"), 60 * 5, "the restart").Wait(5).Tap(Buttons.A);
                Exit(DeliverTheGold(run), 7, true).Wait(60)
                    .Tap(Buttons.B).Wait(60).Tap(Buttons.A).Wait(30)
                    .Tap(Buttons.DPadRight).Tap(Buttons.DPadRight).Tap(Buttons.A).Wait(10).Tap(Buttons.A)
                    .Until(() => Game.LEVELS.ContainsKey("spooky2"), 60 * 20, "the next level").Wait(5).Tap(Buttons.A);
                run.Press(Buttons.DPadRight).Until(() => X > 6800, 60 * 3, "Helbeard to walk");
            }))
            {
                Assert.Equal("Helbeard", Game.CHAR);
                Assert.Equal("VikingPlayer", P.GetType().Name);
                Assert.True(Game.MEDAL_GOT[6]);
                Assert.Equal("True", File.ReadAllLines(GameRun.SaveFile)[15]);
            }
        }

        /// <summary>
        /// The ten skeletons rise and come at the player together: one Melee swing breaks them
        /// all, and their ghosts are out a second later. Then Down + Jump drops through the crypt
        /// floor to hang from it, Down + Jump again lets go, and the fall ends in the exit box.
        /// </summary>
        [Fact]
        public void TenGhostsFreedThenTheDropToTheExitWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run =>
            {
                run.ToLevel(8).Until(() => ((EnemyManager)Field("_enemyManager")).Enemies
                    .Any(enemy => enemy.Name == "Skeleton" && enemy.Position.X - X < 90), 60 * 5, "the skeletons")
                    .Tap(Buttons.X).Wait(10);
                run.Press(Buttons.DPadDown).Wait(5).Tap(Buttons.A).Until(() => P.Hanging, 30, "the hang")
                    .Until(() => Game.ghostCount >= 10, 90, "ten ghosts").Tap(Buttons.A);
                Exit(run.Release(Buttons.DPadDown), 8, true);
            }))
            {
                Assert.True(Game.MEDAL_GOT[7]);
            }
        }

        /// <summary>
        /// Use at the first switch turns its spikes off before the player crosses them, a jump
        /// clears the bear trap, the axe is passed as its blade swings back past its left end (the
        /// script waits for its frame) and outrun on its next swing, and Use at the second switch
        /// turns off the last spikes.
        /// </summary>
        [Fact]
        public void BothSpikesSwitchedOffPastTheTrapsWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run =>
            {
                run.ToLevel(10).Press(Buttons.DPadRight).Until(() => X > 675).Tap(Buttons.Y)
                    .Until(() => X > 1140).Tap(Buttons.A).Until(() => X > 1400);
                run.Release(Buttons.DPadRight).Wait(30).Until(() =>
                {
                    float frame = ((List<Traps.SwingAxe>)Field("SwingAxes"))[0].TheAnim.CurrentFrame;
                    return frame >= 10.5f && frame < 10.7f;
                }, 120, "the axe's backswing");
                run.Press(Buttons.DPadRight).Until(() => X > 1975).Tap(Buttons.Y);
                Exit(run.Release(Buttons.DPadRight), 10, true);
            }))
            {
                Assert.True(Game.MEDAL_GOT[9]);
            }
        }
    }
}
