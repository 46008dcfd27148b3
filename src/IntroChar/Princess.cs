/*
 * Runs a character rightward for a fixed time, then parks her in a prison pose. Init builds the
 * animations and creates and starts an 8000 run timer. Reset restarts that timer, so Init must run
 * before Reset. Every Update pushes her right. Once the timer expires, Update places her at a
 * fixed point on every frame, and _setAnimation switches from the run loop to the looping prison
 * frames.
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
    class Princess : NPC
    {
        /// <summary>
        /// Looping four-frame animation that is shown once the run timer has expired.
        /// </summary>
        private Animation _prison;
        /// <summary>
        /// Created in Init rather than in the constructor, so it is null until Init runs.
        /// </summary>
        private Timer _runTimer;
        
        public Princess(PhysicsManager _phys)
            :
            base(_phys)
        {

        }

        public override void Reset()
        {
            base.Reset();
            // Restarting the timer replays the whole run before she is moved to the fixed spot
            // again.
            _runTimer.Start();
 
        }

        public override void Init(string _filename)
        {
            _runTimer = _timerManager.AddTimer("", 8000.0f, false);
            _runTimer.Start();
            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0,250,150,125));
            _runAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 250, 150, 125));
            _runAnim.Speed = 400.0f;
            _runAnim.Loop = true;
            _runAnim.Center();

            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _specialAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(450, 375, 150, 125));
            // Frame 450 is listed twice, so the sequence holds its last pose for one extra step
            // before playing back down to 150.
            _specialAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _specialAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _specialAnim.Speed = 400.0f;
            _specialAnim.Loop = false;
            _specialAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _idleAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _idleAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _idleAnim.Speed = 400.0f;
            _idleAnim.Loop = false;
            _idleAnim.Center();

            _prison = new Animation();
            _prison.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _prison.addFrame(new Rectangle(0, 500, 150, 125));
            _prison.addFrame(new Rectangle(150, 500, 150, 125));
            _prison.addFrame(new Rectangle(300, 500, 150, 125));
            _prison.addFrame(new Rectangle(450, 500, 150, 125));
            _prison.Speed = 1000.0f;
            _prison.Loop = true;
            _prison.Center();

            _currentAnimation = _runAnim;
        }

        public override void Update( float gameTime, ProjectilesManager _projectileManager )
        {
            // Call the base update
            base.Update(gameTime, _projectileManager);

            // Called on every update, even after the timer has expired.
            _moveRight(gameTime);

            // Set on every update after expiry, not just once, so any drift from the push above is
            // undone each frame.
            if (_runTimer.Expired)
                Position = new Vector2(2509, 137);
        }

        protected override void _moveLeft(float gameTime)
        {
            if (_onGround)
                _personBody.ApplyForce(new Vector2(-750.0f * gameTime, 0));
        }

        protected override void _moveRight(float gameTime)
        {
            // Force is applied only while grounded. For example, gameTime 0.5 gives a force of 375
            // along X.
            if (_onGround)
                _personBody.ApplyForce(new Vector2(750.0f * gameTime, 0));
        }


        /// <summary>
        /// FlipHorizontal is not touched here, so each animation keeps whatever flip it already
        /// has.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            // set the animation
            if (_runTimer.Expired)
                _currentAnimation = _prison;
            else
                _currentAnimation = _runAnim;
              }
    }
}
