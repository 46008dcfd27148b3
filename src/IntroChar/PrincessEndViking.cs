/*
 * Scripts a princess character for an ending scene on a fixed timeline, where four one-shot timers
 * started together decide which sprite strip plays and when she walks. Init builds the timers and
 * cuts five animations from one sprite sheet. Update pins her in place early on and pushes her
 * left during one window. _setAnimation picks the strip from the timer states, and Reset restarts
 * every timer so the sequence replays.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soldier.IntroChar
{
    class PrincessEndViking : NPC
    {
        /// <summary>
        /// Four-frame looping strip cut from the sheet row at y = 500, the same row that holds the
        /// fall frames.
        /// </summary>
        Animation _prison;

        /// <summary>
        /// Because all four timers start together, their durations act as cue points on one shared
        /// timeline: 2000, 3000, 3700 and 3900.
        /// </summary>
        Timer _fallTimer;
        Timer _lookTimer;
        Timer _kissTimer;
        Timer _turnTimer;

        public PrincessEndViking(PhysicsManager _phys)
            : base(_phys) {
            // This is the starting spot; during the first 1000 of the fall timer, Update holds her
            // 30 units further right, at x = 2489.
            Position = new Vector2(2459, 137);
        }

        public override void Init(string _filename) {
            //build timers
            _fallTimer = _timerManager.AddTimer("", 2000, false);
            _lookTimer = _timerManager.AddTimer("", 3000, false);
            _kissTimer = _timerManager.AddTimer("", 3700, false);
            _turnTimer = _timerManager.AddTimer("", 3900, false);

            //start timers
            _fallTimer.Start();
            _lookTimer.Start();
            _kissTimer.Start();
            _turnTimer.Start();

            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // Every frame is a 150 by 125 cell; the walk uses seven cells along row y = 250.
            _runAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 250, 150, 125));
            _runAnim.Speed = 400;
            _runAnim.Loop = true;
            _runAnim.Center();

            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // The kiss runs four cells out and then back through the same cells, showing the cell
            // at x = 450 twice, and stops on its last frame because it does not loop.
            _specialAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _specialAnim.Speed = 800;
            _specialAnim.Loop = false;
            _specialAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _idleAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _idleAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _idleAnim.Speed = 1000;
            _idleAnim.Loop = true;
            _idleAnim.Center();

            _prison = new Animation();
            _prison.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _prison.addFrame(new Rectangle(0, 500, 150, 125));
            _prison.addFrame(new Rectangle(150, 500, 150, 125));
            _prison.addFrame(new Rectangle(300, 500, 150, 125));
            _prison.addFrame(new Rectangle(450, 500, 150, 125));
            _prison.Speed = 1000;
            _prison.Loop = true;
            _prison.Center();

            _fallAnim = new Animation();
            _fallAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _fallAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _fallAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _fallAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _fallAnim.addFrame(new Rectangle(1050, 500, 150, 125));
            _fallAnim.addFrame(new Rectangle(1200, 500, 150, 125));
            _fallAnim.addFrame(new Rectangle(1350, 500, 150, 125));
            _fallAnim.Speed = 800;
            _fallAnim.Loop = false;
            _fallAnim.Center();

            // She begins on the fall strip, so the first drawn frame matches the opening pose.
            _currentAnimation = _fallAnim;
        }

        public override void Reset() {
            base.Reset();

            // All four timers restart together to keep their cue offsets aligned for the replay.
            _fallTimer.Start();
            _lookTimer.Start();
            _kissTimer.Start();
            _turnTimer.Start();
            // The kiss does not loop, so it is rewound for the replay.
            _specialAnim.CurrentFrame = 0;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager) {
            base.Update(gameTime, _projectileManager);

            // While the fall timer has run for less than 1000, the fall strip is held on its first
            // frame and her position is reset each update, so the fall frames only advance after
            // that point.
            if (_fallTimer.ElapsedTime < 1000) {
                _fallAnim.CurrentFrame = 0;
                Position = new Vector2(2489, 137);
            }

            // This is the walk window, from the look cue at 3000 until the kiss cue at 3700; at
            // 3300 she is pushed left, but at 3800 she is not.
            if (_kissTimer.Running && _lookTimer.Expired) {
                _moveLeft(gameTime);
            }
        }

        protected override void _moveLeft(float gameTime) {
            // Force is applied only while she is on the ground, and it is scaled by gameTime so
            // the push follows each update's time step.
            if (_onGround)
                _personBody.ApplyForce(new Vector2(-750 * gameTime, 0));
        }

        protected override void _moveRight(float gameTime) {
            // Same ground rule as _moveLeft, with the force pointing right.
            if (_onGround)
                _personBody.ApplyForce(new Vector2(750 * gameTime, 0));
        }

        protected override void _setAnimation(float gameTime) {
            // The fall timer is checked first, so it wins for its whole 2000. The other timers are
            // then checked from the latest cue to the earliest, so the most recent cue reached
            // decides the strip. For example, at 3800 the turn timer has not expired but the kiss
            // timer has, so the kiss strip plays.
            if (_fallTimer.Running)
                _currentAnimation = _fallAnim;


            else if (_turnTimer.Expired) {
                // The flip flag belongs to each animation, so it is cleared on the outgoing strip
                // before the switch.
                _currentAnimation.FlipHorizontal = false;
                _currentAnimation = _idleAnim;
            }

            else if (_kissTimer.Expired)
                _currentAnimation = _specialAnim;

            else if (_lookTimer.Expired)
                _currentAnimation = _runAnim;

            else      
                _currentAnimation = _idleAnim;

            // Until the turn cue, whichever strip was chosen is mirrored; at 3300, for instance,
            // the run strip plays flipped while she is pushed left.
            if (!_turnTimer.Expired) {
                _currentAnimation.FlipHorizontal = true;
            }
        }
    }
}
