/*
 * A rescued-prisoner Person that stays hidden until its short wait timer expires. Expiry makes it
 * Active and starts a jump. It shows jump frames in the air and run frames on the ground. The
 * constructor starts the wait and Escape restarts it. On each expiry, Update resets the timer and
 * starts the jump timer, so every expiry launches one jump.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soldier.Level_Objects
{
    class SavedPrisoner : Person
    {
        private Timer _waitABit;
        public bool RunRight;
        public bool Active;

        public SavedPrisoner(PhysicsManager _phys) : base(_phys)
        {
            AssetManager.Instance.AddTexture("Content/Art/Objects/cage_sheet", "cage_sheet");

            _jumpAnim = new Animation();
            _jumpAnim.TheTexture = AssetManager.Instance.GetTexture("cage_sheet");
            _jumpAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _jumpAnim.Center();
            
            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture("cage_sheet");
            _runAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _runAnim.Speed = 1500;
            _runAnim.Center();

            _personBody.IgnoreGravity = false;
            _personGeom.CollisionEnabled = true;
            // A length of 10, started at once, so the jump fires as soon as the timer manager has
            // advanced past 10.
            _waitABit = _timerManager.AddTimer("", 10, false);

            _waitABit.Start();
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // Does not call base.Update; timers, jump force and animation choice are all handled
            // here.
            _timerManager.Update(gameTime);
            _jumpTimer.Update(gameTime);

            if (_jumpTimer.Running == true)
            {
                _onGround = false;
                // The upward force fades as the jump goes on. With a frame time of 16, elapsed 0
                // gives -4200 * 16 = -67200, and elapsed 1000 gives -(4200 - 3000) * 16 = -19200.
                // Clearing _onGround first keeps the jump frames showing during the push.
                _personBody.ApplyForce(new Vector2(0, -(4200 - (_jumpTimer.ElapsedTime * 3)) * gameTime));
            }

            if (_onGround == false)
            {
                _currentAnimation = _jumpAnim;
            }
            else
            {
                _currentAnimation = _runAnim;
            }

            _currentAnimation.Update(gameTime);

            // Resetting before starting the jump stops one expiry from triggering again on the
            // next frame.
            if (_waitABit.Expired == true)
            {
                _waitABit.Reset();
                _jumpTimer.Start();
                Active = true;
            }
        }

        /// <summary>
        /// Restarting the wait makes the prisoner appear, if not already Active, and jump once more
        /// after the timer expires.
        /// </summary>
        public void Escape()
        {
            _waitABit.Start();
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            // Nothing is drawn until the first expiry sets Active, and nothing here clears it
            // again.
            if (Active == true)
            {
                base.Draw(spriteBatch, drawPosition);
            }
        }
    }
}
