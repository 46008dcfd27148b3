/*
 * Plays a short, timed outro scene for a non-player character. Three timers start together in the
 * constructor and again in Reset, and their expiry points mark the beats. From 0 to 3000 ms it
 * stands idle. Between 3000 and 4300 ms it runs left, but only while on the ground. From 4300 to
 * 6500 ms the non-looping threat animation plays, then it goes back to idle. The sprite is always
 * drawn mirrored.
 */
using Microsoft.Xna.Framework;
using Kapow;
using Kapow.Kapow2D;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;

namespace Soldier.IntroChar
{
    class VikingOutro : NPC
    {
        private Kapow.Timer _cryTimer;
        private Kapow.Timer _runTimer;
        private Kapow.Timer _threatenTimer;

        public VikingOutro(PhysicsManager _phys)
            : base(_phys)
        {
            // Scene beats in milliseconds from the start: the run begins at 3000, the threat at
            // 4300, and idle returns at 6500.
            _cryTimer = _timerManager.AddTimer( "", 3000, false );
            _runTimer = _timerManager.AddTimer( "", 4300, false );
            _threatenTimer = _timerManager.AddTimer( "", 6500, false );

            _cryTimer.Start();
            _runTimer.Start();
            _threatenTimer.Start();
        }

        public override void Reset()
        {
            base.Reset();
            _cryTimer.Start();
            _runTimer.Start();
            _threatenTimer.Start();
            // The threat does not loop, so it is rewound for the replay.
            _specialAnim.CurrentFrame = 0;
        }

        /// <summary>
        /// Only the run frames come from the given file. Idle and threat frames are read from the
        /// "end_stuff" texture. The idle loop plays frames 0–600 and then back through 450, 300 and
        /// 150.
        /// </summary>
        public override void Init(string _filename)
        {
            _runAnim = new Kapow.Kapow2D.Animation();
            _runAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture(_filename);

            _runAnim.addFrame( new Rectangle( 0, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 150, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 300, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 450, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 600, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 750, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 900, 0, 150, 125 ) );

            _runAnim.Speed = 400f;
            _runAnim.Loop = true;
            _runAnim.Center();

            _idleAnim = new Kapow.Kapow2D.Animation();
            _idleAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture("end_stuff");

            _idleAnim.addFrame( new Rectangle( 0, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 150, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 300, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 450, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 600, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 450, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 300, 1000, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 150, 1000, 150, 125 ) );

            _idleAnim.Speed = 900f;
            _idleAnim.Loop = true;
            _idleAnim.Center();

            _specialAnim = new Kapow.Kapow2D.Animation();
            _specialAnim.TheTexture = Kapow.AssetManager.Instance.GetTexture("end_stuff");

            _specialAnim.addFrame( new Rectangle( 450, 875, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 600, 875, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 750, 875, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 900, 875, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 1050, 875, 150, 125 ) );

            _specialAnim.Speed = 900f;
            _specialAnim.Loop = false;
            _specialAnim.Center();

            _currentAnimation = _idleAnim;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            // Runs only between the cry timer expiring and the run timer ending. The same
            // condition picks the run animation in _setAnimation.
            if ( _cryTimer.Expired && _runTimer.Running )
            {
                _moveLeft( gameTime );
            }
        }

        protected override void _moveLeft(float gameTime)
        {
            if ( _onGround )
            {
                // No force is applied while airborne.
                _personBody.ApplyForce( new Vector2( -750f * gameTime, 0f ) );
            }
        }

        protected override void _moveRight(float gameTime)
        {
            if ( _onGround )
            {
                _personBody.ApplyForce( new Vector2( 750f * gameTime, 0f ) );
            }
        }

        protected override void _setAnimation(float gameTime)
        {
            if ( _cryTimer.Expired && _runTimer.Running )
            {
                _currentAnimation = _runAnim;
            }
            else if ( _threatenTimer.Running && _runTimer.Expired )
            {
                _currentAnimation = _specialAnim;
            }
            else
            {
                _currentAnimation = _idleAnim;
            }

            // Every animation in this scene is mirrored the same way.
            _currentAnimation.FlipHorizontal = true;
        }
    }
}
