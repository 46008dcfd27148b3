using System;
using System.Collections.Generic;
using System.Linq;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Soldier.Tests
{
    /// <summary>
    /// The four boss levels won by playing them with the pad stand-in, and the three endings.
    /// </summary>
    public class LevelsPart3Tests
    {
        /// <summary>Whether the named timer of a boss is running (false if it has none).</summary>
        private static bool Running(object owner, string timer)
        {
            Timer found = GameRun.Field(owner, timer) as Timer;
            return found != null && found.Running;
        }

        /// <summary>The screen the game shows: a menu state's name, or the gameplay state's type.</summary>
        private static string Screen()
        {
            State state = GameRun.CurrentState();
            return state is States.MainMenuState ? GameRun.Field(GameRun.Field(state, "gameMenu"), "_menuState").ToString() : state.GetType().Name;
        }

        /// <summary>
        /// From the splash to level <paramref name="level"/> with the earlier ones complete and the
        /// trial off (and every character on offer): character select (moving right
        /// <paramref name="character"/> times), then the map, whose path turns at level 7.
        /// </summary>
        private static GameRun ToLevel(GameRun run, int level, int character = 0)
        {
            run.ToMainMenu().Do(() =>
            {
                Guide.SimulateTrialMode = false;
                Game.SOLDIER = Game.HELBEARD = true;
                for (int i = 0; i < level; i++)
                {
                    Game.LEVEL_COMPLETE[i] = true;
                }
            }).Tap(Buttons.A).Wait(30);
            for (int i = 0; i < character; i++)
            {
                run.Tap(Buttons.DPadRight);
            }
            run.Tap(Buttons.A).Wait(10);
            for (int i = 0; i < level; i++)
            {
                run.Tap(i < 7 ? Buttons.DPadRight : Buttons.DPadLeft);
            }
            return run.Tap(Buttons.A);
        }

        /// <summary>
        /// Fights the level's boss until its health is gone, then claims the medal and leaves.
        /// </summary>
        private static GameRun Beat(GameRun run, int level, string bossField, int maxFrames, params Vector2[] ladders)
        {
            Fighter fighter = new Fighter(bossField, ladders);
            return ToLevel(run, level).Until(() => Game.LEVELS.ContainsKey(Game.LEVELFILE), 60 * 20, "the level to load")
                .Wait(30).Tap(Buttons.A).Do(() => ShadowOnTheNearerSurface(fighter.Boss)).Steer(fighter.Next, () => fighter.Boss.Health <= 0, maxFrames, "the boss to be beaten")
                .Wait(100).Tap(Buttons.A).Until(() => Game.MEDAL_GOT[level - 1], 60, "the medal")
                .Wait(10).Tap(Buttons.A).Until(() => Game.LEVEL_COMPLETE[level], 60, "the level's exit");
        }

        /// <summary>
        /// With two surfaces under the boss 10 apart, the nearer listed first, the boss's shadow
        /// goes on the nearer one.
        /// </summary>
        private static void ShadowOnTheNearerSurface(Person boss)
        {
            GameLevel level = Game.LEVELS[Game.LEVELFILE];
            List<Rectangle> surfaces = (List<Rectangle>)GameRun.Field(level, "_surfaces");
            Rectangle near = new Rectangle((int)boss.Position.X, (int)boss.Position.Y + 20, 400, 10);
            surfaces.Add(near);
            surfaces.Add(new Rectangle(near.X, near.Y + 10, 400, 10));
            GameRun.Call(level, "_doBossShadow");
            surfaces.RemoveRange(surfaces.Count - 2, 2);
            Assert.Equal(near.Top - 13, boss.DropShadow.Position.Y);
        }

        /// <summary>
        /// Waits for the ending to load and then for the menu to come back, no sooner than the
        /// scene's own length; the steps of meanwhile, if any, run while the ending plays.
        /// </summary>
        private static GameRun Ending(GameRun run, string key, string menu, int seconds, Action<GameRun> meanwhile = null)
        {
            int start = 0;
            run.Until(() => Game.LEVELS.ContainsKey(key), 60 * 10, "the ending").Do(() => start = run.Frames);
            if (meanwhile != null)
            {
                meanwhile(run);
            }
            return run.Until(() => Screen() == menu, 60 * 40, "the menu")
                .Do(() => Assert.True(run.Frames - start >= seconds * 60, "the ending was cut short"));
        }

        /// <summary>The ending ran out its own timer, stopped its music and cleared SHOWEND.</summary>
        private static void AssertEnded(string key, string outro)
        {
            GameLevel ending = Game.LEVELS[key];
            Assert.Equal(outro, ending.GetType().Name);
            Assert.True(((Timer)GameRun.Field(ending, "_endIntro")).Expired);
            Microsoft.Xna.Framework.Audio.Cue music = (Microsoft.Xna.Framework.Audio.Cue)GameRun.Field(ending, "_levelMusic");
            Assert.True(music.IsStopped);
            Assert.False(Game.SHOWEND);
        }

        /// <summary>
        /// Plays like a careful player from what the screen shows: keeps 110-240 from the boss and
        /// throws stars at it, best from just outside the end of its walk; blocks its slash; jumps
        /// over a ball or a charge and runs from a strike or wave; keeps clear of the spot it
        /// vanished from until what it left there burns out; climbs the ladder (x, floor top) up
        /// to the boss's floor, taking the last rung once the boss has stopped; to go down, steps
        /// away from the boss and drops through where nothing lies below but the boss's floor.
        /// </summary>
        private class Fighter
        {
            private readonly string _bossField;
            private readonly Vector2[] _ladders;
            private int _frames, _stateFrames, _bossStill, _sinceVanish = 100;
            private string _state = "";
            private Vector2 _last, _lastBoss;

            public Fighter(string bossField, Vector2[] ladders)
            {
                _bossField = bossField;
                _ladders = ladders;
            }

            private static GameLevel Level { get { return Game.LEVELS[Game.LEVELFILE]; } }
            public Person Boss { get { return (Person)GameRun.Field(Level, _bossField); } }

            public Buttons Next()
            {
                string state;
                Buttons buttons = Choose(out state);
                _stateFrames = state == _state ? _stateFrames + 1 : 0;
                _state = state;
                return buttons;
            }

            private Buttons Choose(out string state)
            {
                Player player = (Player)GameRun.Field(Level, "PlayerOne");
                Person boss = Boss;
                Vector2 me = player.Position, him = boss.Position;
                bool floats = ((FarseerGames.FarseerPhysics.Dynamics.Body)GameRun.Field(boss, "_personBody")).IgnoreGravity;
                // A floating boss follows the player's height.
                float dx = him.X - me.X, dy = floats ? 0 : him.Y - me.Y, distance = Math.Abs(dx);
                _bossStill = Math.Abs(him.X - _lastBoss.X) < 0.5f ? _bossStill + 1 : 0;
                // What the boss leaves where it vanished burns out in 1.5 s.
                _sinceVanish = Vector2.Distance(him, _lastBoss) > 200 ? 0 : _sinceVanish + 1;
                // Still for longer than an attack lasts: at the end of its walk.
                bool still = Math.Abs(me.X - _last.X) < 0.5f, bossStill = _bossStill > 75;
                _last = me;
                _lastBoss = him;
                Buttons toward = dx > 0 ? Buttons.DPadRight : Buttons.DPadLeft;
                Buttons away = dx > 0 ? Buttons.DPadLeft : Buttons.DPadRight;
                Buttons pulse = ++_frames % 6 < 3 ? Buttons.A : 0;
                // Down must be held before Jump to drop rather than jump.
                Buttons drop = Buttons.DPadDown | (_stateFrames % 12 > 5 && _stateFrames % 12 < 9 ? Buttons.A : 0);

                state = "hang";
                if (player.Hanging)
                {
                    return dy > -40 ? drop : dy < -170 || bossStill ? pulse : 0;
                }
                state = "air";
                if (!(bool)GameRun.Field(player, "_onGround"))
                {
                    return 0;
                }
                state = "dodge";
                Timer ball = GameRun.Field(boss, "_ballAttackTimer") as Timer;
                if (ball != null && ball.Running && distance - ball.ElapsedTime < 390 && distance - ball.ElapsedTime > -60)
                {
                    return Buttons.A;
                }
                Timer charge = GameRun.Field(boss, "_chargeTimer") as Timer;
                if (charge != null && charge.Running && charge.ElapsedTime > 150 && charge.ElapsedTime < 300)
                {
                    return Buttons.A;
                }
                state = "flee";
                if (Running(boss, "_lightningAttackTimer") && distance < 400)
                {
                    return away;
                }
                state = "wait";
                if (_sinceVanish < 95 || (!(bool)GameRun.Field(boss, "_onGround") && !floats))
                {
                    return 0;
                }
                state = "climb";
                if (dy < -40)
                {
                    Vector2 ladder = _ladders.Where(l => Math.Abs(l.Y - him.Y - 53) < 20).OrderBy(l => Math.Abs(l.X - him.X)).FirstOrDefault();
                    if (ladder == Vector2.Zero)
                    {
                        return 0;
                    }
                    if (Math.Abs(ladder.X - me.X) > 45)
                    {
                        return ladder.X > me.X ? Buttons.DPadRight : Buttons.DPadLeft;
                    }
                    // The last jump waits for the boss to stop at the end of its walk.
                    return still && (dy < -170 || bossStill) ? pulse : 0;
                }
                state = "descend";
                if (dy > 40)
                {
                    bool clear = !((List<Rectangle>)GameRun.Field(Level, "_surfaces")).Any(r => Math.Abs(r.X - me.X) < r.Width / 2 + 30 && r.Y > me.Y + 60 && r.Y < him.Y);
                    return distance < 160 || !clear ? away : bossStill ? drop : 0;
                }
                bool facing = (dx > 0) != player.FacingRight;
                state = "block";
                if (Running(boss, "_meleeTimer") && distance < 130)
                {
                    return facing ? Buttons.B : toward;
                }
                state = "back";
                if (distance < 110)
                {
                    return away;
                }
                state = "close";
                if (!facing || (distance > 240 && bossStill))
                {
                    return toward;
                }
                state = "watch";
                if (distance > 240)
                {
                    return 0;
                }
                state = "throw";
                return pulse == 0 ? 0 : Buttons.RightShoulder;
            }
        }

        [Fact]
        public void LightningBossIsBeatenAndGivesItsMedal()
        {
            if (GameRun.Play(this, run => Beat(run, 3, "boss", 60 * 100,
                new Vector2(-1000, 105), new Vector2(2400, 105), new Vector2(1700, -45)), 60 * 120))
            {
                Assert.True(Game.LEVEL_COMPLETE[3]);
                Assert.True(Game.MEDAL_GOT[2]);
                Assert.Equal(3, (int)GameRun.Field(GameRun.Field(Game.LEVELS["lightning_boss"], "boss"), "_nextLocation"));
            }
        }

        [Fact]
        public void FireBossIsBeatenAndGivesItsMedal()
        {
            if (GameRun.Play(this, run => Beat(run, 6, "boss", 60 * 100,
                new Vector2(-1000, 105), new Vector2(2400, 105), new Vector2(1700, -45)), 60 * 120))
            {
                Assert.True(Game.LEVEL_COMPLETE[6]);
                Assert.True(Game.MEDAL_GOT[5]);
                Assert.Equal(3, (int)GameRun.Field(GameRun.Field(Game.LEVELS["fire_boss"], "boss"), "_nextLocation"));
            }
        }

        [Fact]
        public void PoisonBossIsBeatenAndGivesItsMedal()
        {
            if (GameRun.Play(this, run => Beat(run, 9, "boss", 60 * 120, new Vector2(-640, 275),
                new Vector2(-640, 15), new Vector2(-170, -125), new Vector2(-760, -445)), 60 * 140))
            {
                Assert.True(Game.LEVEL_COMPLETE[9]);
                Assert.True(Game.MEDAL_GOT[8]);
                Assert.Equal(3, (int)GameRun.Field(GameRun.Field(Game.LEVELS["poison_boss"], "boss"), "_nextLocation"));
                // Every one of the seven fog puffs is drawn.
                IEnumerable<Gas> puffs = ((Array)GameRun.Field(Game.LEVELS["poison_boss"], "gasBands")).Cast<object>()
                    .SelectMany(gas => (List<Kapow.Kapow2D.Particle>)GameRun.Field(gas, "activeParticles")).Cast<Gas>();
                Assert.Equal(Enumerable.Range(0, 7), puffs.Select(puff => puff.SpriteIndex).Distinct().OrderBy(i => i));
            }
        }

        [Fact]
        public void SpectreBossIsBeatenThenTheNinjaEndingPlaysAndLevelSelectReturns()
        {
            if (GameRun.Play(this, run => Ending(Beat(run, 12, "_boss", 60 * 100), "outro_ninja", "SELECTLEVEL", 18), 60 * 180))
            {
                Assert.True(Game.LEVEL_COMPLETE[12]);
                Assert.True(Game.MEDAL_GOT[11]);
                AssertEnded("outro_ninja", "OutroNinja");
            }
        }

        // The soldier and viking endings are reached the way the game's own TESTENDING hook does
        // (Game.cs:274-279): SHOWEND set, the character picked, any level started.
        [Fact]
        public void SoldierEndingPlaysToItsEndThenTheMenuReturns()
        {
            object oldGuy = null;
            if (GameRun.Play(this, run => Ending(ToLevel(run.Do(() => Game.SHOWEND = true), 0, 1), "outro_soldier", "MAIN", 16, meanwhile =>
            {
                // The old guy's reaction to the kick stays on screen.
                meanwhile.Do(() => oldGuy = GameRun.Field(Game.LEVELS["outro_soldier"], "_oldguy"))
                    .Until(() => !((Timer)GameRun.Field(oldGuy, "_kickTimer")).Running, 60 * 10, "the kick").Wait(30)
                    .Do(() => Assert.Same(GameRun.Field(oldGuy, "_specialAnim"), GameRun.Field(oldGuy, "_currentAnimation")))
                    // From 10 s to 12 s the camera looks back up at the castle.
                    .Until(() => ((Timer)GameRun.Field(Game.LEVELS["outro_soldier"], "_moveSpot")).Expired, 60 * 15, "10 s").Wait(5)
                    .Do(() => Assert.InRange(((Kapow.Kapow2D.Camera2D)GameRun.Field(Game.LEVELS["outro_soldier"], "gameCam")).Position.Y + 360, 100, 300));
            }), 60 * 40))
            {
                AssertEnded("outro_soldier", "OutroSoldier");
                // A replay starts the reaction and the kick from their first frames.
                ((Person)oldGuy).Reset();
                Assert.Equal(0f, ((Kapow.Kapow2D.Animation)GameRun.Field(oldGuy, "_specialAnim")).CurrentFrame);
                Person soldier = (Person)GameRun.Field(Game.LEVELS["outro_soldier"], "_soldier");
                soldier.Reset();
                Assert.Equal(0f, ((Kapow.Kapow2D.Animation)GameRun.Field(soldier, "_kickAnim")).CurrentFrame);
            }
        }

        [Fact]
        public void VikingEndingPlaysToItsEndThenTheMenuReturns()
        {
            if (GameRun.Play(this, run => Ending(ToLevel(run.Do(() => Game.SHOWEND = true), 0, 2), "outro_viking", "MAIN", 16), 60 * 40))
            {
                AssertEnded("outro_viking", "OutroViking");
                // A replay starts the princess's kiss, the old guy's blush and the viking's threat
                // from their first frames.
                foreach (string actor in new[] { "_princess", "_oldguy", "_viking" })
                {
                    Person person = (Person)GameRun.Field(Game.LEVELS["outro_viking"], actor);
                    person.Reset();
                    Assert.Equal(0f, ((Kapow.Kapow2D.Animation)GameRun.Field(person, "_specialAnim")).CurrentFrame);
                }
            }
        }
    }
}
