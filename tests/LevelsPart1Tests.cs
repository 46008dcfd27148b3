using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Soldier.Enemies;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// Playing the first levels through the real game loop with the pad stand-in: from level
    /// select into a level and back, won by fighting with the pad. The scripts steer by reading
    /// the level's own state (player and enemy positions) each frame.
    /// </summary>
    public class LevelsPart1Tests
    {
        /// <summary>Reads a field of the game's objects that the game keeps to itself.</summary>
        private static T Peek<T>(object owner, string field)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    return (T)info.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        private static GameLevel Level(string file)
        {
            return Game.LEVELS[file];
        }

        private static Player PlayerOf(string file)
        {
            return Peek<Player>(Level(file), "PlayerOne");
        }

        private static EnemyManager EnemiesOf(string file)
        {
            return Peek<EnemyManager>(Level(file), "_enemyManager");
        }

        /// <summary>
        /// Splash, press start, main menu, character select (the ninja), then level select; moves
        /// the cursor with the given taps and starts the level there, then skips its card with A.
        /// </summary>
        private static GameRun Start(GameRun run, string file, params Buttons[] moves)
        {
            return Load(run, file, moves).Wait(30).Tap(Buttons.A).Wait(10);
        }

        /// <summary>As Start, without skipping the card.</summary>
        private static GameRun Load(GameRun run, string file, params Buttons[] moves)
        {
            run.Wait(330).Tap(Buttons.Start).Wait(40).Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10);
            foreach (Buttons move in moves)
            {
                run.Tap(move);
            }
            return run.Tap(Buttons.A).Until(() => Game.LEVELS.ContainsKey(file), 60 * 20, file + " to load");
        }

        /// <summary>
        /// The buttons a player would press this frame to go after the nearest enemy still
        /// standing: run at it, jump up to it or drop down to it, turn to face it and slash.
        /// </summary>
        private static Buttons Fight(string file, int frame)
        {
            Player player = PlayerOf(file);
            Enemy enemy = EnemiesOf(file).Enemies.Where(e => e.Health > 0)
                .OrderBy(e => Math.Abs(e.Position.X - player.Position.X) + Math.Abs(e.Position.Y - player.Position.Y)).First();
            float dx = enemy.Position.X - player.Position.X;
            float dy = enemy.Position.Y - player.Position.Y;
            Buttons towards = dx > 0 ? Buttons.DPadRight : Buttons.DPadLeft;
            // FacingRight is true while the player faces left.
            bool facing = (dx < 0) == player.FacingRight;
            int beat = frame % 20;
            if (dy > 50 && (player.OnGround || player.Hanging))
            {
                // Down held first, then A: drop through the floor or let go of the ledge.
                return Buttons.DPadDown | (beat >= 4 && beat < 12 ? Buttons.A : 0);
            }
            if (player.Hanging || (dy < -50 && player.OnGround && Math.Abs(dx) < 250))
            {
                // Climb up from a hang, or jump up to the enemy's floor.
                return towards | (beat < 10 ? Buttons.A : 0);
            }
            if (Math.Abs(dx) < 25)
            {
                // Too close to reach with the sword: step back.
                return dx > 0 ? Buttons.DPadLeft : Buttons.DPadRight;
            }
            Buttons buttons = Math.Abs(dx) > 70 || !facing ? towards : 0;
            if (Math.Abs(dx) < 90 && Math.Abs(dy) < 40 && frame % 6 < 2)
            {
                buttons |= Buttons.X;
            }
            return buttons;
        }

        /// <summary>Fights until every enemy of the level is down.</summary>
        private static GameRun BeatEveryone(GameRun run, string file, int maxFrames)
        {
            int frame = 0;
            return run.Steer(() => Fight(file, frame++), () => EnemiesOf(file).EnemyCount == 0, maxFrames, "every enemy beaten");
        }

        [Fact]
        public void TutorialWonFromLevelSelectCompletesLevelZeroWithoutAMedal()
        {
            int frame = 0;
            if (GameRun.Play(this, run => Start(run.Do(() => Guide.SimulateTrialMode = false), "tutorial")
                // A sign freezes the level until Y closes it.
                .Steer(() => Peek<bool>(Level("tutorial"), "_showing") ? (frame++ % 8 < 3 ? Buttons.Y : 0) : Fight("tutorial", frame++),
                    () => EnemiesOf("tutorial").EnemyCount == 0, 60 * 60, "every enemy beaten")
                .Wait(100).Tap(Buttons.A).Until(() => Game.CURRENT_LEVEL == 1, 60 * 10, "level select on the next level")))
            {
                Assert.True(Game.LEVEL_COMPLETE[0]);
                Assert.DoesNotContain(true, Game.MEDAL_GOT);
                Assert.Equal("True", File.ReadAllLines(GameRun.SaveFile)[0]);
            }
        }

        [Fact]
        public void KillAllWonWithinAMinuteEarnsItsMedalAndSaves()
        {
            if (GameRun.Play(this, run => BeatEveryone(Start(run.Do(() =>
                {
                    Guide.SimulateTrialMode = false;
                    Game.SEENINTRO = true;
                    Game.LEVEL_COMPLETE[0] = true;
                }), "kill_all", Buttons.DPadRight), "kill_all", 60 * 40)
                .Wait(100).Tap(Buttons.A).Do(() => Assert.True(Game.MEDAL_GOT[0]))
                .Tap(Buttons.A).Until(() => Game.CURRENT_LEVEL == 2, 60 * 10, "level select on the next level")))
            {
                Assert.True(Game.LEVEL_COMPLETE[1]);
                string[] lines = File.ReadAllLines(GameRun.SaveFile);
                Assert.Equal("True", lines[1]);
                Assert.Equal("True", lines[16]);
            }
        }
        [Fact]
        public void CastleOneWonAfterTakingAHitMissesItsMedal()
        {
            Buttons[] toCastleOne = { Buttons.DPadRight, Buttons.DPadRight, Buttons.DPadRight, Buttons.DPadRight,
                Buttons.DPadRight, Buttons.DPadRight, Buttons.DPadRight, Buttons.DPadLeft, Buttons.DPadLeft, Buttons.DPadLeft, Buttons.DPadLeft };
            int frame = 0;
            if (GameRun.Play(this, run => BeatEveryone(Start(run.Do(() =>
                {
                    Guide.SimulateTrialMode = false;
                    Array.Fill(Game.LEVEL_COMPLETE, true, 0, 11);
                }), "castle1", toCastleOne)
                // Walk up to the first guard and let him land a blow.
                .Steer(() => Fight("castle1", frame++) & ~Buttons.X, () => PlayerOf("castle1").Health <= 2, 60 * 20, "a hit taken"), "castle1", 60 * 40)
                .Wait(100).Tap(Buttons.A).Until(() => Game.CURRENT_LEVEL == 12, 60 * 10, "level select on the next level")))
            {
                Assert.True(Game.LEVEL_COMPLETE[11]);
                Assert.False(Game.MEDAL_GOT[10]);
                string[] lines = File.ReadAllLines(GameRun.SaveFile);
                Assert.Equal("True", lines[11]);
                Assert.Equal("False", lines[26]);
            }
        }
        [Fact]
        public void IntroPlaysBeforeTheFirstKillAllAndJumpSkipsItWithItsMusic()
        {
            if (GameRun.Play(this, run => Load(run.Do(() => Game.LEVEL_COMPLETE[0] = true), "intro", Buttons.DPadRight)
                .Wait(60).Do(() => Assert.True(Peek<Microsoft.Xna.Framework.Audio.Cue>(Level("intro"), "_levelMusic").IsPlaying))
                .Tap(Buttons.A).Until(() => Game.LEVELS.ContainsKey("kill_all"), 60 * 10, "kill_all to load")))
            {
                Assert.True(Game.SEENINTRO);
                Assert.True(Peek<Microsoft.Xna.Framework.Audio.Cue>(Level("intro"), "_levelMusic").IsStopped);
            }
        }

        [Fact]
        public void GameOverThenJumpRestartsTheLevel()
        {
            if (GameRun.Play(this, run => Start(run.Do(() => { Game.SEENINTRO = true; Game.LEVEL_COMPLETE[0] = true; }), "kill_all", Buttons.DPadRight)
                // Off the left end of the floor and out of the level.
                .Steer(() => Buttons.DPadLeft, () => Peek<bool>(Level("kill_all"), "_gameOver"), 60 * 5, "game over")
                .Wait(80).Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10)))
            {
                Assert.False(Peek<bool>(Level("kill_all"), "_gameOver"));
                Assert.Equal(3, PlayerOf("kill_all").Health);
                Assert.Equal(400, PlayerOf("kill_all").Position.X, 10);
            }
        }

        [Fact]
        public void PauseResumesOnBAndQuitsOnYToTheMainMenuWithoutProgress()
        {
            if (GameRun.Play(this, run => Start(run.Do(() => Guide.SimulateTrialMode = false), "tutorial")
                .Tap(Buttons.Start).Do(() => Assert.True(Peek<bool>(Level("tutorial"), "_paused")))
                .Tap(Buttons.B).Do(() => Assert.False(Peek<bool>(Level("tutorial"), "_paused")))
                .Tap(Buttons.Start).Tap(Buttons.Y).Wait(60)
                // The main menu: Up wraps to its last entry, which exits.
                .Tap(Buttons.DPadUp).Tap(Buttons.A).Wait(30)))
            {
                Assert.True(Game.EXIT);
                Assert.False(Game.LEVEL_COMPLETE[0]);
                Assert.False(File.Exists(GameRun.SaveFile));
            }
        }

        [Fact]
        public void UnpaidCopyShowsTheBuyScreenAfterKillAll()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            if (GameRun.Play(this, run => Start(run.Do(() => { Game.SEENINTRO = true; Game.LEVEL_COMPLETE[0] = true; }), "kill_all", Buttons.DPadRight)
                .Tap(Buttons.Start).Tap(Buttons.Y).Wait(30)
                .Tap(Buttons.X).Do(() => Assert.Contains("Unable to purchase", output.ToString()))
                .Tap(Buttons.B).Wait(60).Tap(Buttons.DPadUp).Tap(Buttons.A).Wait(30)))
            {
                Assert.True(Game.EXIT);
            }
        }
    }
}
