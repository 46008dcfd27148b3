/*
 * Two scripted intro characters built on NPC, each timed by a timer from the inherited timer
 * manager and restarted on Reset. SpectreIntro floats without gravity, pushes right for its first
 * 8000 ms, then is pinned at a fixed point, and plays its special strip between 10000 and 12000
 * ms. LightningBoss idles while its start timer runs, then pushes right whenever grounded and
 * plays its run strip. Both cut their animation frames from one sprite sheet in Init.
 */
using Soldier;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Kapow;

namespace Soldier.IntroChar
{
    class SpectreIntro : NPC
    {
        /// <summary>
        /// Both Update and _setAnimation read this timer's elapsed time; every scripted threshold
        /// (8000, 10000, 12000) sits below the 100000 it is created with.
        /// </summary>
        Kapow.Timer _chaseTimer;
        public SpectreIntro(PhysicsManager _phys)
            :base(_phys)
        {
            // Gravity is ignored, so the horizontal force from _moveRight carries the body
            // sideways without it falling.
            _personBody.Enabled = true;
            _personBody.IgnoreGravity = true;
            _chaseTimer = _timerManager.AddTimer("", 100000, false);
            _chaseTimer.Start();
        }
        public override void Reset()
        {
            // The base reset runs first, then the timer restarts so the whole script replays from
            // zero.
            base.Reset();
            _chaseTimer.Start();
        }

        public override void Init(string _filename)
        {
            _idleAnim = new Kapow.Kapow2D.Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.Loop = true;
            // The idle strip is eight 250-pixel frames along the top row, at x = 0, 250, … 1750.
            _idleAnim.addFrame(new Rectangle(0, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(250, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(500, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(750, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1000, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1250, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1500, 0, 250, 250));
            _idleAnim.addFrame(new Rectangle(1750, 0, 250, 250));
            _idleAnim.Speed = 1000;
            _idleAnim.Center();

            _specialAnim = new Kapow.Kapow2D.Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _specialAnim.Loop = false;
            // The special strip uses the same eight-column layout on the row starting at y = 1500.
            _specialAnim.addFrame(new Rectangle(0, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(250, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(500, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(750, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(1000, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(1250, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(1500, 1500, 250, 250));
            _specialAnim.addFrame(new Rectangle(1750, 1500, 250, 250));
            _specialAnim.Speed = 1000;
            _specialAnim.Center();
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            // Neither branch runs when the elapsed time is exactly 8000.
            if (_chaseTimer.ElapsedTime < 8000)
            {
                _moveRight(gameTime);
            }
            // Past 8000 ms this runs on every update, so the body is held at (2200, 100) rather
            // than moved there once.
            if (_chaseTimer.ElapsedTime > 8000)
                Position = new Vector2(2200, 100);
        }

        protected override void _moveRight(float gameTime)
        {
            // The force scales with the frame time, e.g. a gameTime of 16 gives a push of 12000 on
            // the x axis.
            _personBody.ApplyForce(new Vector2(750 * gameTime, 0));
        }

        protected override void _setAnimation(float gameTime)
        {
            // The 12000 check must come first, because any time above 12000 is also above 10000
            // and would otherwise pick the special strip.
            if (_chaseTimer.ElapsedTime > 12000)
            {
                _currentAnimation = _idleAnim;
                return;
            }
            else if (_chaseTimer.ElapsedTime > 10000)
            {
                _currentAnimation = _specialAnim;
                return;
            }
            else
            {
                _currentAnimation = _idleAnim;
                return;
            }
        }
    }

    class LightningBoss : NPC
    {
        Kapow.Timer _startWait;
        public LightningBoss(PhysicsManager _phys)
            : base(_phys)
        {
            // The boss waits for this 11000 timer before it starts moving.
            _startWait = _timerManager.AddTimer("", 11000, false);
            _startWait.Start();
        }

        public override void Reset()
        {
            base.Reset();
            _startWait.Start();
        }

        public override void Init(string _filename)
        {
            _runAnim = new Kapow.Kapow2D.Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Speed = 400;
            _runAnim.Loop = true;
            _runAnim.Center();

            _idleAnim = new Kapow.Kapow2D.Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // The idle strip runs x = 0, 150, 300, 150, 0 on the row at y = 250, a back-and-forth
            // sway; because it loops, frame 0 shows twice in a row at each wrap.
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.Speed = 600;
            _idleAnim.Loop = true;
            _idleAnim.Center();

            _currentAnimation = _idleAnim;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            // While the start timer is running, the base update still runs, but no force is
            // applied.
            if (_startWait.Running)
                return;
            _moveRight(gameTime);
        }

        protected override void _moveLeft(float gameTime)
        {
            // Force is applied only on the ground, so the boss gets no push in the air.
            if (_onGround)
                _personBody.ApplyForce(new Vector2(-750 * gameTime, 0));
        }

        protected override void _moveRight(float gameTime)
        {
            if (_onGround)
                _personBody.ApplyForce(new Vector2(750 * gameTime, 0));
        }

        protected override void _setAnimation(float gameTime)
        {
            // The animation follows the same start timer as Update, so the run strip begins
            // exactly when the pushing does.
            if (_startWait.Running)
            {
                _currentAnimation = _idleAnim;
                return;
            }
            _currentAnimation = _runAnim;
        }
    }
}
