/*
 * An NPC that waits on its idle animation for a timer set to 11000 after construction or Reset,
 * then pushes itself rightward on every update. The push is a ground-only force scaled by frame
 * time, and the run animation replaces the idle one once the wait ends. The constructor and Reset
 * both start the wait timer, which is the state that Update and _setAnimation share.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;

namespace Soldier.IntroChar
{
    class PoisonBoss : NPC
    {
        /// <summary>
        /// While running, this timer makes Update return before any movement and makes
        /// _setAnimation choose the idle animation.
        /// </summary>
        Timer _startWait;

        public PoisonBoss(PhysicsManager _phys) : base(_phys)
        {
            // Registered with the inherited timer manager and started at once, so the wait begins
            // as soon as the boss exists.
            _startWait = _timerManager.AddTimer("", 11000, false);
            _startWait.Start();
        }

        public override void Reset()
        {
            base.Reset();
            // Restarted after base.Reset so every reset replays the idle pause before the boss
            // moves again.
            _startWait.Start();
        }

        public override void Init(string _filename)
        {
            // Run frames are seven 150x125 cells along the top row of the sheet, with x stepping
            // by 150 from 0 to 900.
            _runAnim = new Animation();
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

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // Idle frames come from the row at y 250 and play in the order x 0, 150, 300, 150, 0,
            // so the loop rocks forward and back; at the wrap, the cell at x 0 shows twice in a
            // row.
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.Speed = 600;
            _idleAnim.Loop = true;
            _idleAnim.Center();

            // Starting on idle matches the wait timer, which is already running.
            _currentAnimation = _idleAnim;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // base.Update runs even during the wait, so inherited per-frame work is not skipped by
            // the early return.
            base.Update(gameTime, _projectileManager);

            if (_startWait.Running == true)
            {
                return;
            }

            // Rightward movement is the only movement requested here; the _moveLeft override is
            // never called in this class.
            _moveRight(gameTime);
        }

        protected override void _moveLeft(float gameTime)
        {
            if (_onGround)
            {
                // The force scales with frame time, so a frame time of 16 gives -750 * 16 =
                // -12000; nothing is applied while off the ground.
                _personBody.ApplyForce(new Vector2(-750 * gameTime, 0));
            }
        }

        protected override void _moveRight(float gameTime)
        {
            if (_onGround)
            {
                _personBody.ApplyForce(new Vector2(750 * gameTime, 0));
            }
        }

        protected override void _setAnimation(float gameTime)
        {
            if (_startWait.Running == true)
            {
                _currentAnimation = _idleAnim;
            }
            else
            {
                _currentAnimation = _runAnim;
            }
        }
    }
}
