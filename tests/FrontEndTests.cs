/*
 * Plays the front end and save handling through GameRun, which runs each test again in a child
 * process with a fresh save folder. In the test process Play returns false, so every check inside
 * an if runs only in the child. There it runs after the game has played its script of pad taps and
 * waits and exited. A failing child fails the test with its output. The scripts start at the
 * splash, reach the main menu with ToMainMenu and then steer by menu position. They therefore
 * depend on each menu's entry order and on trial mode, which stays on unless a script sets
 * Guide.SimulateTrialMode to false.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// The front end's jobs, each played through the real game loop with the pad stand-in.
    /// </summary>
    public class FrontEndTests
    {
        [Fact]
        public void SplashThenPressStartThenExitQuits()
        {
            // From the main menu's starting entry, Up wraps round to the last entry, which exits,
            // and one frame of A picks it.
            if (GameRun.Play(this, run => run.ToMainMenu().Tap(Buttons.DPadUp).Hold(Buttons.A, 1)))
            {
                Assert.True(Game.EXIT);
            }
        }

        [Fact]
        public void CharacterSelectSkipsLockedThenLevelSelectStartsTheTutorial()
        {
            // Helbeard is set before the menus, so reading Ninja at the end shows that character
            // select replaced it. The run waits up to 1200 frames for the chosen level to appear
            // in LEVELS, which marks it as loaded.
            if (GameRun.Play(this, run => run.Do(() => Game.CHAR = "Helbeard").ToMainMenu()
                .Tap(Buttons.A).Wait(30)
                .Tap(Buttons.DPadRight).Tap(Buttons.A).Wait(10)
                .Tap(Buttons.DPadLeft).Tap(Buttons.A).Wait(10)
                .Tap(Buttons.DPadRight).Tap(Buttons.A)
                .Until(() => Game.LEVELS.ContainsKey(Game.LEVELFILE), 60 * 20, "the level to load")))
            {
                Assert.Equal("Ninja", Game.CHAR);
                Assert.Equal("tutorial", Game.LEVELFILE);
                Assert.Equal(0, Game.CURRENT_LEVEL);
            }
        }

        [Fact]
        public void TrialLevelSelectGoesNoFurtherThanLevelOne()
        {
            // Every level is marked complete, so only the trial limit keeps three Right taps from
            // passing level one. The wait ends once LEVELFILE moves off spectre_boss.
            if (GameRun.Play(this, run => run.ToMainMenu()
                .Do(() => Array.Fill(Game.LEVEL_COMPLETE, true))
                .Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10)
                .Tap(Buttons.DPadRight).Tap(Buttons.DPadRight).Tap(Buttons.DPadRight).Tap(Buttons.A)
                .Until(() => Game.LEVELFILE != "spectre_boss", 60 * 5, "a level to start")))
            {
                Assert.Equal("kill_all", Game.LEVELFILE);
            }
        }

        [Fact]
        public void MedalsScreenGoesBackToTheMainMenu()
        {
            // Down picks the second entry, and B leaves the medals screen. After the wait, the
            // same Up and A exit as from a fresh menu.
            if (GameRun.Play(this, run => run.ToMainMenu()
                .Tap(Buttons.DPadDown).Tap(Buttons.A).Wait(10).Tap(Buttons.B).Wait(30)
                .Tap(Buttons.DPadUp).Hold(Buttons.A, 1)))
            {
                Assert.True(Game.EXIT);
            }
        }

        [Fact]
        public void ControlsViewTakesTheInputUntilBackThenMusicToggles()
        {
            // The Down tapped inside the controls view must not move the menu's cursor: after B,
            // one Down and a Right reach the music and switch it off.
            if (GameRun.Play(this, run => run.ToMainMenu()
                .Tap(Buttons.DPadDown).Tap(Buttons.DPadDown).Tap(Buttons.A).Wait(10)
                .Tap(Buttons.A).Tap(Buttons.DPadDown).Tap(Buttons.B)
                .Tap(Buttons.DPadDown).Tap(Buttons.DPadRight)))
            {
                Assert.False(Game.MUSIC);
            }
        }

        [Fact]
        public void DeleteSaveRemovesTheFileAndProgress()
        {
            // Trial mode goes off first, since a trial copy writes no file. The saved progress is
            // then checked to exist before the menus delete it.
            if (GameRun.Play(this, run => run.Do(() => Guide.SimulateTrialMode = false).ToMainMenu()
                .Do(() => { Game.LEVEL_COMPLETE[0] = true; Game.Save(); })
                .Do(() => Assert.True(File.Exists(GameRun.SaveFile)))
                .Tap(Buttons.DPadDown).Tap(Buttons.DPadDown).Tap(Buttons.A).Wait(10)
                .Tap(Buttons.DPadUp).Tap(Buttons.A).Tap(Buttons.DPadRight).Tap(Buttons.A)))
            {
                Assert.False(File.Exists(GameRun.SaveFile));
                Assert.False(Game.LEVEL_COMPLETE[0]);
            }
        }

        [Fact]
        public void FirstMainMenuLoadsTheSavedProgress()
        {
            // Twenty-nine lines, all False except the ones the later checks read, in the order the
            // save test below checks.
            string[] lines = new string[29];
            Array.Fill(lines, "False");
            lines[1] = "True";   // LEVEL_COMPLETE[1]
            lines[13] = "False"; // MUSIC
            lines[14] = "True";  // SOLDIER
            lines[16] = "True";  // MEDAL_GOT[0]
            if (GameRun.Play(this, run => run.Do(() =>
                {
                    Guide.SimulateTrialMode = false;
                    // The child's save folder is new, so its directory has to exist before the
                    // file can be written.
                    Directory.CreateDirectory(Path.GetDirectoryName(GameRun.SaveFile));
                    File.WriteAllLines(GameRun.SaveFile, lines);
                }).ToMainMenu()))
            {
                // LOADED shows that the first main menu read the file; the Helbeard line stays
                // False in the file, hence the False check on HELBEARD.
                Assert.True(Game.LOADED);
                Assert.True(Game.LEVEL_COMPLETE[1]);
                Assert.False(Game.MUSIC);
                Assert.True(Game.SOLDIER);
                Assert.False(Game.HELBEARD);
                Assert.True(Game.MEDAL_GOT[0]);
            }
        }

        [Fact]
        public void SaveWritesTheTwentyNineLinesInOrder()
        {
            // Only two frames pass, so the save happens at the splash, without any menu.
            if (GameRun.Play(this, run => run.Wait(2).Do(() =>
                {
                    Guide.SimulateTrialMode = false;
                    Game.LEVEL_COMPLETE[12] = true;
                    Game.HELBEARD = true;
                    Game.MEDAL_GOT[0] = true;
                    Game.Save();
                })))
            {
                string[] lines = File.ReadAllLines(GameRun.SaveFile);
                Assert.Equal(29, lines.Length);
                for (int i = 0; i < 29; i++)
                {
                    // Line 13 is LEVEL_COMPLETE[12]; 14 MUSIC; 15 SOLDIER; 16 HELBEARD; 17 MEDAL_GOT[0].
                    bool expected = i == 12 || i == 13 || i == 15 || i == 16;
                    Assert.Equal(expected.ToString(), lines[i]);
                }
            }
        }

        [Fact]
        public void TrialCopySavesNothing()
        {
            // Trial mode is left on, so this Save runs as a trial copy.
            if (GameRun.Play(this, run => run.Wait(2).Do(() => Game.Save())))
            {
                Assert.False(File.Exists(GameRun.SaveFile));
            }
        }

        [Fact]
        public void BuyInTheTrialMenuShowsUnableToPurchase()
        {
            // Console output is captured in the child, where the buy attempt's message is written.
            GameRun.WithConsole(output =>
            {
                // X on the main menu asks to buy, which the trial copy here cannot do.
                if (GameRun.Play(this, run => run.ToMainMenu().Tap(Buttons.X)))
                {
                    Assert.Contains("Unable to purchase", output.ToString());
                }
            });
        }

        [Fact]
        public void DebugConsoleRunsTogen()
        {
            // The debug system's own console takes the same keys as in the engine test: tab opens
            // it and Enter runs togen, which with no arguments turns NOENEMIES on.
            if (GameRun.Play(this, run => run.Wait(2).Do(() =>
                {
                    foreach (char c in "\ttogen\r")
                    {
                        Kapow.GameDebugTools.DebugSystem.Instance.DebugCommandUI.OnTextInput(c);
                    }
                })))
            {
                Assert.True(Game.NOENEMIES);
            }
        }
    }
}
