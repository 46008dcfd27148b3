using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Stubs.Pad;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// Levels 2, 4, 5, 7, 8 and 10 and the two character unlocks, each started from level select
    /// and played with the pad stand-in; the scripts steer by the player's position.
    /// </summary>
    public class LevelsPart2Tests
    {
        /// <summary>A field of the level being played (the game keeps them protected).</summary>
        private static object Field(string name)
        {
            object level = Game.LEVELS[Game.LEVELFILE];
            for (Type type = level.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return field.GetValue(level);
                }
            }
        }

        private static Player P { get { return (Player)Field("PlayerOne"); } }

        private static float X { get { return P.Position.X; } }

        /// <summary>
        /// Splash, Start, the Ninja, then level select moved on to the level (the levels before it
        /// marked complete), the level loaded and its card skipped.
        /// </summary>
        private static GameRun ToLevel(GameRun run, int level)
        {
            run.Do(() =>
            {
                Guide.SimulateTrialMode = false;
                Array.Fill(Game.LEVEL_COMPLETE, true, 0, level);
            }).Wait(330).Tap(Buttons.Start).Wait(40).Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10);
            for (int i = 0; i < level; i++)
            {
                run.Tap(i < 7 ? Buttons.DPadRight : Buttons.DPadLeft);
            }
            return run.Tap(Buttons.A).Until(() => Game.LEVELS.ContainsKey(Game.LEVELFILE), 60 * 20, "the level to load")
                .Wait(5).Tap(Buttons.A);
        }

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

        /// <summary>Holds buttons down (added to those already held) or lets them go.</summary>
        private static GameRun Press(GameRun run, Buttons buttons, bool down = true)
        {
            KeyboardPad pad = run.Game.Components.OfType<KeyboardPad>().First();
            return run.Do(() =>
            {
                if (down)
                {
                    pad.Press(buttons);
                }
                else
                {
                    pad.Release(buttons);
                }
            });
        }

        /// <summary>Walking left, Use lights each fire as the player passes it.</summary>
        private static GameRun LightTheFires(GameRun run)
        {
            Press(run, Buttons.DPadLeft).Until(() => X < 4640).Tap(Buttons.Y)
                .Until(() => X < 4440).Tap(Buttons.Y).Until(() => X < 4240).Tap(Buttons.Y);
            return Press(run, Buttons.DPadLeft, false);
        }

        [Fact]
        public void FiresLitWithUseWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run => Exit(LightTheFires(ToLevel(run, 4)), 4, true)))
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
            if (GameRun.Play(this, run =>
            {
                Press(ToLevel(run, 4).Wait(90).Tap(Buttons.RightShoulder).Wait(30), Buttons.DPadRight)
                    .Until(() => X > 5000).Hold(Buttons.A, 25)
                    .Until(() => P.OnGround && P.Position.Y < -1300).Until(() => X > 5270).Tap(Buttons.Y);
                Press(run, Buttons.DPadRight, false)
                    .Until(() => Game.SOLDIER && (bool)Field("_showUnlock"), 10, "the unlock picture")
                    .Tap(Buttons.A).Do(() => Assert.False((bool)Field("_showUnlock")));
                Exit(LightTheFires(run), 4, false).Wait(60)
                    .Tap(Buttons.B).Wait(60).Tap(Buttons.A).Wait(30).Tap(Buttons.DPadRight).Tap(Buttons.A).Wait(10)
                    .Tap(Buttons.DPadLeft).Tap(Buttons.A)
                    .Until(() => !Game.LEVELS["fires"].GetMeOut, 60 * 20, "fires again").Wait(5).Tap(Buttons.A);
                Press(run, Buttons.DPadLeft).Until(() => X < 4700, 60 * 3, "the soldier to walk");
            }))
            {
                Assert.Equal("Soldier", Game.CHAR);
                Assert.Equal("SoldierPlayer", P.GetType().Name);
                Assert.False(Game.MEDAL_GOT[3]);
                Assert.Equal("True", File.ReadAllLines(GameRun.SaveFile)[14]);
            }
        }

        [Fact]
        public void FiveCagesSmashedWinTheLevelAndItsMedal()
        {
            if (GameRun.Play(this, run =>
            {
                Press(ToLevel(run, 5), Buttons.DPadRight);
                foreach (int cage in new[] { 550, 850, 1150, 1450, 1750 })
                {
                    run.Until(() => X > cage - 70).Tap(Buttons.X);
                }
                Exit(Press(run, Buttons.DPadRight, false), 5, true);
            }))
            {
                Assert.True(Game.MEDAL_GOT[4]);
            }
        }
    }
}
