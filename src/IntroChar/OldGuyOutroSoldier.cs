/*
 * Scripts an outro character that holds a two-frame idle until a timer expires, then takes a
 * single impulse and switches to a one-shot reaction animation. The constructor and Reset start
 * the kick timer. Update fires the impulse and resets the timer, and _setAnimation reads whether
 * that timer is running to choose the animation.
 */
using Kapow;
using Kapow.Kapow2D;

using Microsoft.Xna.Framework;

namespace Soldier.IntroChar
{
    class OldGuyOutroSoldier : NPC
    {
        Timer _kickTimer;

        public OldGuyOutroSoldier(PhysicsManager _phys)
            : base(_phys)
        {
            // 3350 is the same value SoldierOutro uses for its kick timer, so if both are started
            // together the impulse arrives as that kick ends.
            _kickTimer = _timerManager.AddTimer("", 3350f, false);
            _kickTimer.Start();
        }

        public override void Init(string _filename)
        {
            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // The first frame is added four times, so the opening pose holds for four frame steps
            // before the motion frames play.
            _specialAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _specialAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _specialAnim.Speed = 800f;
            _specialAnim.Loop = false;
            _specialAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _idleAnim.addFrame(new Rectangle(1200, 125, 150, 125));
            _idleAnim.Speed = 300f;
            _idleAnim.Loop = false;
            _idleAnim.Center();

            _currentAnimation = _runAnim;
        }

        public override void Reset()
        {
            base.Reset();
            _kickTimer.Start();
            // The reaction does not loop, so it is rewound for the replay.
            _specialAnim.CurrentFrame = 0;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            // The timer is reset as soon as it expires, so the impulse is applied once rather than
            // again on later updates.
            if (_kickTimer.Expired)
            {
                _kickTimer.Reset();
                // Unlike the per-frame forces in _moveLeft and _moveRight, this impulse is not
                // scaled by gameTime; it is negative on both axes.
                _personBody.ApplyImpulse(new Vector2(-5000f, -8000f));
            }
        }

        protected override void _moveLeft(float gameTime)
        {
            // Force is applied only on the ground and is scaled by the frame's gameTime.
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
            // Once the kick lands the timer is reset and stops running, so the reaction stays on
            // from then until Reset starts the timer again.
            if (!_kickTimer.Running)
            {
                _currentAnimation = _specialAnim;
            }
            else
            {
                _currentAnimation = _idleAnim;
            }
            // The flip is cleared on whichever animation was chosen, on every call, so this
            // character keeps the sheet's own facing.
            _currentAnimation.FlipHorizontal = false;
        }
    }
}
