/*
 * Holds a character still for an opening delay, then drives it to the left. The constructor starts
 * an 11000 wait timer and Reset starts it again, so every reset replays the delay. While the timer
 * runs, Update returns before moving and _setAnimation shows the idle loop. Once it stops, the
 * character is pushed left on every update and shows the run loop, always drawn flipped.
 */
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.IntroChar
{
    class FireBoss : NPC
    {
        /// <summary>
        /// Delay before the boss moves. Update and _setAnimation both check whether it is still
        /// running.
        /// </summary>
        private Timer _startWait;

        public FireBoss(PhysicsManager _phys)
            :
            base(_phys)
        {
            // Created in the constructor rather than in Init, so it exists before Reset or Update
            // start it or read it.
            _startWait = _timerManager.AddTimer("", 11000.0f, false);
            _startWait.Start();
        }

        public override void Reset()
        {
            base.Reset();
            _startWait.Start();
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
            _runAnim.Speed = 400.0f;
            _runAnim.Loop = true;
            _runAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            // The idle frames step 0, 150, 300 and back through 150 to 0, so the pose rocks
            // forward and back.
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.Speed = 600.0f;
            _idleAnim.Loop = true;
            _idleAnim.Center();
            _flipSprite = true;
            _currentAnimation = _idleAnim;
        }

        public override void Update( float gameTime, ProjectilesManager _projectileManager )
        {
            // Call the base update
            base.Update(gameTime, _projectileManager);

            // Get out if we're to wait around
            if (_startWait.Running)
                return;

            // Reached only after the wait has stopped. From then on the push repeats on every
            // update.
            _moveLeft( gameTime );
        }

        protected override void _moveLeft(float gameTime)
        {
            // Force is applied only while on the ground. It scales with gameTime: gameTime 0.5
            // gives a force of -375 along X.
            if (_onGround)
                _personBody.ApplyForce(new Vector2(-750.0f * gameTime, 0));
        }

        protected override void _moveRight(float gameTime)
        {
            if (_onGround)
                _personBody.ApplyForce(new Vector2(750.0f * gameTime, 0));
        }


        protected override void _setAnimation(float gameTime)
        {
            // set the animation
            if( _startWait.Running) //idle while waiting
            {
                _currentAnimation = _idleAnim;
            }
            else
            {

                _currentAnimation = _runAnim;

               
            }
            // Set to true regardless of _flipSprite, so the sprite faces the same way whether idle
            // or running.
            _currentAnimation.FlipHorizontal = true;
        }
    }
}
