using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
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
        /// <summary>Frames Down has been held for a drop: A must follow it, not come with it.</summary>
        private int _downFrames;

        /// <summary>Reads a field of the game's objects that the game keeps to itself.</summary>
        private static T Peek<T>(object owner, string field)
        {
            return (T)GameRun.Field(owner, field);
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
            run.ToMainMenu().Tap(Buttons.A).Wait(30).Tap(Buttons.A).Wait(10);
            foreach (Buttons move in moves)
            {
                run.Tap(move);
            }
            return run.Tap(Buttons.A).Until(() => Game.LEVELS.ContainsKey(file), 60 * 20, file + " to load");
        }

        /// <summary>
        /// The buttons a player would press this frame to go after the nearest enemy still
        /// standing: run at it, jump up to it or drop down to it, turn to face it and slash; once
        /// killed, restart the level.
        /// </summary>
        private Buttons Fight(string file, int frame)
        {
            if (Peek<bool>(Level(file), "_gameOver"))
            {
                // Jump restarts the level from the game over screen.
                return frame % 20 < 10 ? Buttons.A : 0;
            }
            Player player = PlayerOf(file);
            Enemy enemy = EnemiesOf(file).Enemies.Where(e => e.Health > 0)
                .OrderBy(e => Math.Abs(e.Position.X - player.Position.X) + Math.Abs(e.Position.Y - player.Position.Y)).First();
            float dx = enemy.Position.X - player.Position.X;
            float dy = enemy.Position.Y - player.Position.Y;
            Buttons towards = dx > 0 ? Buttons.DPadRight : Buttons.DPadLeft;
            // FacingRight is true while the player faces left.
            bool facing = (dx < 0) == player.FacingRight;
            int beat = frame % 20;
            if ((dy > 50 && player.OnGround) || (dy > -50 && player.Hanging))
            {
                // Down held first, then A: drop through the floor or let go of the ledge (a
                // drop through catches the same ledge on the way down).
                _downFrames++;
                return Buttons.DPadDown | (_downFrames > 3 && _downFrames % 20 < 10 ? Buttons.A : 0);
            }
            _downFrames = 0;
            Buttons away = dx > 0 ? Buttons.DPadLeft : Buttons.DPadRight;
            if (player.Hanging)
            {
                // Climb up from a hang.
                return beat < 10 ? Buttons.A : 0;
            }
            if (dy < -50 && player.OnGround)
            {
                // Jump up to the enemy's floor from under it, a little way off his blade.
                Rectangle floor = Peek<List<Rectangle>>(Level(file), "_surfaces").FirstOrDefault(r =>
                    Math.Abs(enemy.Position.X - r.X) < r.Width / 2 && Math.Abs(enemy.Position.Y + 54 - r.Y) < 20);
                bool roomLeft = enemy.Position.X - 120 > floor.X - floor.Width / 2 + 20;
                bool roomRight = enemy.Position.X + 120 < floor.X + floor.Width / 2 - 20;
                float spot = (dx > 0 ? roomLeft || !roomRight : roomLeft && !roomRight) ? -120 : 120;
                float go = enemy.Position.X + spot - player.Position.X;
                if (Math.Abs(go) > 25)
                {
                    return go > 0 ? Buttons.DPadRight : Buttons.DPadLeft;
                }
                return towards | (beat < 10 ? Buttons.A : 0);
            }
            if (Math.Abs(dx) < 25)
            {
                // Too close to reach with the sword: step back.
                return away;
            }
            if (!facing)
            {
                return towards;
            }
            if (Math.Abs(dx) < 100 && Math.Abs(dy) < 50 && Peek<Timer>(enemy, "_attackWarningTimer").Running)
            {
                // He winds up: block.
                return Buttons.B;
            }
            Buttons buttons = Math.Abs(dx) > 70 ? towards : 0;
            if (Math.Abs(dx) < 90 && Math.Abs(dy) < 40 && frame % 6 < 2)
            {
                buttons |= Buttons.X;
            }
            return buttons;
        }

        /// <summary>Fights until every enemy of the level is down.</summary>
        private GameRun BeatEveryone(GameRun run, string file, int maxFrames)
        {
            int frame = 0;
            return run.Steer(() => Fight(file, frame++), () => EnemiesOf(file).EnemyCount == 0, maxFrames, "every enemy beaten");
        }

        [Fact]
        public void TutorialWonFromLevelSelectCompletesLevelZeroWithoutAMedal()
        {
            int frame = 0;
            if (GameRun.Play(this, run => Start(run.Do(() => Guide.SimulateTrialMode = false), "tutorial")
                // Level 0 has no medal: Use by the old man opens no scroll.
                .Do(() => Peek<Kapow.Kapow2D.Animation>(Level("tutorial"), "_oldMan").Position = PlayerOf("tutorial").Position)
                .Tap(Buttons.Y).Do(() => Assert.False(Peek<bool>(Level("tutorial"), "_showingMedal")))
                .Do(() => Peek<Kapow.Kapow2D.Animation>(Level("tutorial"), "_oldMan").Position = Vector2.One * 1000000f)
                // A restart while the first sign is open closes it.
                .Steer(() => Buttons.DPadRight, () => Peek<bool>(Level("tutorial"), "_showing"), 60 * 10, "the first sign")
                .Do(() => Level("tutorial").Reload()).Wait(2).Do(() => Assert.False(Peek<bool>(Level("tutorial"), "_showing")))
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
                }), "kill_all", Buttons.DPadRight)
                // The old man, 150 left of the start, shows the medal's scroll on Y; A closes it.
                .Steer(() => Buttons.DPadLeft, () => PlayerOf("kill_all").Position.X < 320, 60, "the old man").Wait(30)
                .Tap(Buttons.Y).Do(() => Assert.True(Peek<bool>(Level("kill_all"), "_showingMedal")))
                .Tap(Buttons.A).Do(() => Assert.False(Peek<bool>(Level("kill_all"), "_showingMedal"))), "kill_all", 60 * 40)
                .Wait(100).Tap(Buttons.A).Do(() => Assert.True(Game.MEDAL_GOT[0]))
                .Tap(Buttons.A).Until(() => Game.CURRENT_LEVEL == 2, 60 * 10, "level select on the next level")))
            {
                Assert.True(Game.LEVEL_COMPLETE[1]);
                string[] lines = File.ReadAllLines(GameRun.SaveFile);
                Assert.Equal("True", lines[1]);
                Assert.Equal("True", lines[16]);
            }
        }

        /// <summary>
        /// The player's shadow keeps its tint and lies on the nearest of two surfaces below; a
        /// ledge loads as a surface, and a lone lowest tile sets the lowest collision.
        /// </summary>
        [Fact]
        public void ShadowsLieOnTheNearestSurfaceAndLedgesLoadAsSurfaces()
        {
            Rectangle near = Rectangle.Empty;
            if (GameRun.Play(this, run => Start(run.Do(() => { Game.SEENINTRO = true; Game.LEVEL_COMPLETE[0] = true; }), "kill_all", Buttons.DPadRight)
                .Wait(100).Do(() =>
                {
                    Player player = PlayerOf("kill_all");
                    player.DropShadow.Tint = Color.White;
                    near = new Rectangle((int)player.Position.X, (int)player.Position.Y + 20, 400, 10);
                    List<Rectangle> surfaces = Peek<List<Rectangle>>(Level("kill_all"), "_surfaces");
                    surfaces.Add(near);
                    surfaces.Add(new Rectangle(near.X, near.Y + 10, 400, 10));
                }).Wait(2)))
            {
                Assert.Equal(Color.White, PlayerOf("kill_all").DropShadow.Tint);
                Assert.Equal(near.Top - 13, PlayerOf("kill_all").DropShadow.Position.Y);
                Kapow.Editor.EditorLevelData data = new Kapow.Editor.EditorLevelData();
                data.SpriteData.Add(new Kapow.Editor.EditorSpriteData { SpriteSource = "rock_ledge_short", Position = new Vector2(5000, 3000) });
                data.SpriteData.Add(new Kapow.Editor.EditorSpriteData { SpriteSource = "rock_grass1", Position = new Vector2(5000, 5000) });
                List<Rectangle> loaded = (List<Rectangle>)GameRun.Call(Level("kill_all"), "LoadCollision", data);
                Assert.Contains(new Rectangle(5000, 2990, 141, 10), loaded);
                Assert.Equal(4898, Peek<int>(Level("kill_all"), "lowestCol"));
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
                .Steer(() => Fight("castle1", frame++) & ~(Buttons.X | Buttons.B), () => PlayerOf("castle1").Health <= 2, 60 * 20, "a hit taken"), "castle1", 60 * 40)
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
                .Wait(60).Do(() => Assert.True(Peek<Cue>(Level("intro"), "_levelMusic").IsPlaying))
                // The ninja stands idle through his 5 s wait.
                .Do(() => Assert.Same(Peek<object>(Peek<object>(Level("intro"), "_ninja"), "_idleAnim"),
                    Peek<object>(Peek<object>(Level("intro"), "_ninja"), "_currentAnimation")))
                .Tap(Buttons.A).Until(() => Game.LEVELS.ContainsKey("kill_all"), 60 * 10, "kill_all to load")))
            {
                Assert.True(Game.SEENINTRO);
                Assert.True(Peek<Cue>(Level("intro"), "_levelMusic").IsStopped);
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
                .Tap(Buttons.DPadUp).Hold(Buttons.A, 1)))
            {
                Assert.True(Game.EXIT);
                Assert.False(Game.LEVEL_COMPLETE[0]);
                Assert.False(File.Exists(GameRun.SaveFile));
            }
        }

        [Fact]
        public void UnpaidCopyShowsTheBuyScreenAfterKillAll()
        {
            GameRun.WithConsole(output =>
            {
                if (GameRun.Play(this, run => Start(run.Do(() => { Game.SEENINTRO = true; Game.LEVEL_COMPLETE[0] = true; }), "kill_all", Buttons.DPadRight)
                    .Tap(Buttons.Start).Tap(Buttons.Y).Wait(30)
                    // Quitting kill_all leaves the play session waiting on the buy screen.
                    .Do(() => Assert.False(Peek<bool>(GameRun.CurrentState(), "_moveOn")))
                    .Tap(Buttons.X).Do(() => Assert.Contains("Unable to purchase", output.ToString()))
                    .Tap(Buttons.B).Wait(60).Tap(Buttons.DPadUp).Hold(Buttons.A, 1)))
                {
                    Assert.True(Game.EXIT);
                }
            });
        }
    }
}
