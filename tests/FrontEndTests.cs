using System;
using System.IO;
using Microsoft.Xna.Framework;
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
        /// <summary>The 5 s splash, then Start picks the pad and opens the main menu.</summary>
        private static GameRun ToMainMenu(GameRun run)
        {
            return run.Wait(330).Tap(Buttons.Start).Wait(40);
        }

        [Fact]
        public void SplashThenPressStartThenExitQuits()
        {
            if (GameRun.Play(this, run => ToMainMenu(run).Tap(Buttons.DPadUp).Tap(Buttons.A).Wait(60)))
            {
                Assert.True(Game.EXIT);
                Assert.Equal(PlayerIndex.One, Game.PINDEX);
            }
        }
    }
}
