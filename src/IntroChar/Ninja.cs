/*
 * Scripts an intro character that stands idle, then runs right, then plays a short stare, all
 * paced by two timers. The constructor and Reset start both timers together, so their elapsed
 * times line up. Update pushes the body right only inside a window measured on the stare timer,
 * and _setAnimation picks the animation from the same timers, checking the stare threshold first.
 * Init builds every animation and sets the starting one, so it must run before the character is
 * drawn.
 */
using Kapow;
using Kapow.Kapow2D;

using Microsoft.Xna.Framework;

namespace Soldier.IntroChar
{
    class Ninja : NPC
    {
        Timer _startWait;
        Timer _stareTimer;

        Animation _stare;
        Animation _cheer;

        public Ninja(PhysicsManager _phys) : base(_phys)
        {
            // Both timers are created stopped and started just below at the same moment, so 5000
            // on the start wait matches 5000 elapsed on the stare timer.
            _startWait = _timerManager.AddTimer("", 5000f, false);
            _stareTimer = _timerManager.AddTimer("", 10000f, false);

            _startWait.Start();
            _stareTimer.Start();
        }

        public override void Reset()
        {
            // base.Reset runs first and the timers restart after it, so the idle, run and stare
            // sequence replays from zero.
            base.Reset();
            _startWait.Start();
            _stareTimer.Start();
        }

        public override void Init(string _filename)
        {
            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Speed = 400f;
            _runAnim.Loop = true;
            _runAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _idleAnim.Speed = 600f;
            _idleAnim.Loop = true;
            _idleAnim.Center();
            _flipSprite = true;

            _stare = new Animation();
            // The stare frames come from the end_stuff sheet, not from the sheet named in
            // _filename.
            _stare.TheTexture = AssetManager.Instance.GetTexture("end_stuff");
            _stare.addFrame(new Rectangle(1050, 625, 150, 125));
            _stare.addFrame(new Rectangle(1200, 625, 150, 125));
            _stare.Speed = 600f;
            _stare.Loop = false;
            _stare.Center();

            _currentAnimation = _idleAnim;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            // Movement happens only in a window: at 6000 elapsed the wait has expired and 6000 <
            // 7500, so force is applied; at 7800 the push stops but the run animation stays until
            // 8000.
            if (_startWait.Expired && _stareTimer.ElapsedTime < 7500f)
            {
                _moveRight(gameTime);
            }
        }

        protected override void _moveLeft(float gameTime)
        {
            // Force is applied only while on the ground, so the character cannot steer in the air,
            // and it scales with the frame's gameTime.
            if (_onGround)
            {
                _personBody.ApplyForce(new Vector2(-750f * gameTime, 0));
            }
        }

        protected override void _moveRight(float gameTime)
        {
            if (_onGround)
            {
                _personBody.ApplyForce(new Vector2(750f * gameTime, 0));
            }
        }

        protected override void _setAnimation(float gameTime)
        {
            // Checked before the start wait so the stare wins once 8000 has elapsed, even though
            // the run branch would also match then.
            if(_stareTimer.ElapsedTime > 8000f)
            {
                _currentAnimation = _stare;
            }
            else if (_startWait.Running)
            {
                // Stands idle until the start wait is over.
                _currentAnimation = _idleAnim;
            }
            else
            {
                _currentAnimation = _runAnim;
            }
        }
    }
}
