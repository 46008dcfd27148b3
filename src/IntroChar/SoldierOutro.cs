/*
 * Scripts the soldier's outro in four timed phases: cheer in place, run left, a harder dash into a
 * kick, then stand still. Three timers started together in the constructor and in Reset mark the
 * phase bounds at 1500, 3200 and 3350. Update applies the forces for each phase, and _setAnimation
 * maps the same timer states to an animation and a facing. Init must run before Reset, because
 * Reset rewinds _kickAnim, which only Init creates.
 */
using Kapow;
using Kapow.Kapow2D;

using Microsoft.Xna.Framework;

namespace Soldier.IntroChar
{
    class SoldierOutro : NPC
    {
        Animation _kickAnim;

        Timer _cheerTimer;
        Timer _runTimer;
        Timer _kickTimer;


        public SoldierOutro(PhysicsManager _phys)
            : base(_phys)
        {
            _cheerTimer = _timerManager.AddTimer("", 1500f, false);
            _cheerTimer.Start();

            // With all three started together the phases are: 0 to 1500 cheer, 1500 to 3200 run,
            // 3200 to 3350 kick dash, and after 3350 idle.
            _runTimer = _timerManager.AddTimer("", 3200f, false);
            _runTimer.Start();

            _kickTimer = _timerManager.AddTimer("", 3350f, false);
            _kickTimer.Start();
        }

        public override void Reset()
        {
            base.Reset();
            _cheerTimer.Start();
            _runTimer.Start();
            _kickTimer.Start();
            // The kick does not loop, so it is rewound for the replay.
            _kickAnim.CurrentFrame = 0;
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
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture("end_stuff");
            // The idle is a single still frame, the same one that opens the cheer sequence.
            _idleAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _idleAnim.Speed = 900f;
            _idleAnim.Loop = true;
            _idleAnim.Center();

            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture("end_stuff");
            // The frames step up to 1200 and then back down to 900, so the sequence plays forward
            // and then partly back; Loop is not set here, so whether it repeats depends on
            // Animation's default.
            _specialAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _specialAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _specialAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _specialAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _specialAnim.addFrame(new Rectangle(1200, 1125, 150, 125));
            _specialAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _specialAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _specialAnim.Speed = 1000f;
            _specialAnim.Center();

            _kickAnim = new Animation();
            _kickAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _kickAnim.addFrame(new Rectangle(450, 1375, 150, 125));
            _kickAnim.addFrame(new Rectangle(600, 1375, 150, 125));
            _kickAnim.addFrame(new Rectangle(750, 1375, 150, 125));
            _kickAnim.addFrame(new Rectangle(900, 1375, 150, 125));
            _kickAnim.addFrame(new Rectangle(1050, 1375, 150, 125));
            _kickAnim.Speed = 300f;
            _kickAnim.Loop = false;
            _kickAnim.Center();

            _currentAnimation = _idleAnim;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            // At 2000 elapsed the cheer timer has expired and the run timer is still running, so
            // the soldier runs left through _moveLeft, which pushes only while on the ground.
            if (_cheerTimer.Expired && _runTimer.Running)
            {
                _moveLeft(gameTime);
            }
            if (_runTimer.Expired && _kickTimer.Running)
            {
                // In the 150-long window from 3200 to 3350 the push doubles to 1500 and, unlike
                // _moveLeft, does not need ground contact.
                _personBody.ApplyForce(new Vector2(-1500f * gameTime, 0));
            }
            if (_kickTimer.Expired)
            {
                // This is set on every update in which the kick timer reports expired, zeroing
                // both axes so the soldier stays where the dash left him.
                _personBody.LinearVelocity = Vector2.Zero;
            }
        }

        protected override void _moveLeft(float gameTime)
        {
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
            if (_cheerTimer.Expired && _runTimer.Running)
            {
                _currentAnimation = _runAnim;
                _currentAnimation.FlipHorizontal = true;
            }
            else if (_cheerTimer.Running)
            {
                _currentAnimation = _specialAnim;
                _currentAnimation.FlipHorizontal = true;
            }
            else if (_kickTimer.Running)
            {
                // Reached only once the run and cheer checks above fail, because the kick timer is
                // also running during the cheer and run phases; at 3300 this shows the kick.
                _currentAnimation = _kickAnim;
                _currentAnimation.FlipHorizontal = true;
            }
            else
            {
                // Idle is the only phase drawn unflipped; the other three phases are all flipped.
                _currentAnimation = _idleAnim;
                _currentAnimation.FlipHorizontal = false;
            }
        }
    }
}
