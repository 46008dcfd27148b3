/*
 * Two scripted NPCs for an ending scene, both driven by timers from the inherited _timerManager
 * rather than by input. OldGuy holds still until a 4000 wait ends, pushes right while a 7000 timer
 * still runs, and then switches to a special animation that does not loop. NinjaEnd plays an idle
 * loop until a 4000 timer expires and then switches to its special animation, and it is always
 * drawn flipped. Both cut their frames from 150 by 125 cells of a sprite sheet in Init, and Reset
 * restarts their timers after the base reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.IntroChar
{
    /// <summary>
    /// Walks across the scene on a timed script whose phases come from timers that all start at the
    /// same moment.
    /// </summary>
    class OldGuy : NPC
    {
        private Timer _startWait;
        private Timer _runAcross;
        private Timer _doBow;

        public OldGuy( PhysicsManager _phys )
            : base( _phys )
        {
            // All three timers start together, so the run timer at 7000 still has 3000 left when
            // the 4000 wait ends; that gap is the window in which OldGuy is pushed right.
            _startWait = _timerManager.AddTimer( "", 4000, false );
            _runAcross = _timerManager.AddTimer( "", 7000, false );
            _doBow = _timerManager.AddTimer( "", 10000, false );

            _runAcross.Start();
            _startWait.Start();
            _doBow.Start();
        }

        /// <summary>
        /// Restarts the timers after base.Reset so the script replays from the wait phase.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _runAcross.Start();
            _startWait.Start();
            _doBow.Start();
        }


        /// <summary>
        /// The run strip is seven cells across the top row and loops. The special strip repeats the
        /// cell at (0,125) four times, holding that pose for four frame steps before its other five
        /// cells play once. Idle uses three cells starting at x 1050 on the second row.
        /// </summary>
        public override void Init( string _filename )
        {
            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture( _filename );
            _runAnim.addFrame( new Rectangle( 0, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 150, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 300, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 450, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 600, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 750, 0, 150, 125 ) );
            _runAnim.addFrame( new Rectangle( 900, 0, 150, 125 ) );
            _runAnim.Speed = 400;
            _runAnim.Loop = true;
            _runAnim.Center();

            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture( _filename );
            _specialAnim.addFrame( new Rectangle( 0, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 0, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 0, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 0, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 150, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 300, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 450, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 600, 125, 150, 125 ) );
            _specialAnim.addFrame( new Rectangle( 750, 125, 150, 125 ) );
            _specialAnim.Speed = 800;
            _specialAnim.Loop = false;
            _specialAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture( _filename );
            _idleAnim.addFrame( new Rectangle( 1050, 125, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 1200, 125, 150, 125 ) );
            _idleAnim.addFrame( new Rectangle( 1350, 125, 150, 125 ) );
            _idleAnim.Speed = 300;
            _idleAnim.Loop = false;
            _idleAnim.Center();

            // Starts on the run animation, and _setAnimation changes the choice each time it runs.
            _currentAnimation = _runAnim;
        }

        public override void Update( float gameTime, ProjectilesManager _projectileManager )
        {
            base.Update( gameTime, _projectileManager );

            // During the wait, nothing happens after the base update. Afterwards force is applied
            // only while the run timer is still going, and then the NPC gets no push of its own.
            if( _startWait.Running )
                return;

            if( _runAcross.Running )
                _moveRight( gameTime );
        }

        /// <summary>
        /// The push scales with gameTime and is applied only on the ground, so an airborne NPC
        /// keeps its current velocity. For example, a gameTime of 0.016 gives a force of 12.
        /// </summary>
        protected override void _moveLeft( float gameTime )
        {
            if( _onGround )
                _personBody.ApplyForce( new Vector2( -750 * gameTime, 0 ) );
        }

        protected override void _moveRight( float gameTime )
        {
            if( _onGround )
                _personBody.ApplyForce( new Vector2( 750 * gameTime, 0 ) );
        }

        /// <summary>
        /// During the wait the current animation is left as it is, which after Init is the run
        /// strip. While running it is the run strip, and after that it is the special strip, which
        /// has Loop off.
        /// </summary>
        protected override void _setAnimation( float gameTime )
        {
            if( _startWait.Running ){
                return;
            }
            if( _runAcross.Running ){
                _currentAnimation = _runAnim;
                return;
            }
            _currentAnimation = _specialAnim;
        }
    }

    /// <summary>
    /// Stands in place, since nothing in its Update calls the move methods; the only visible change
    /// is the switch from idle to special once its 4000 timer expires.
    /// </summary>
    class NinjaEnd : NPC
    {
        private Timer _cryTimer;

        public NinjaEnd(PhysicsManager _phys)
            : base(_phys)
        {
            _cryTimer = _timerManager.AddTimer("", 4000, false);

            _cryTimer.Start();
        }

        public override void Init(string _filename)
        {
            // The run strip comes from the file passed to Init, but the idle and special frames
            // always come from the "end_stuff" texture, so that name must already be registered
            // with AssetManager.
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
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture( "end_stuff" );
            _idleAnim.addFrame(new Rectangle(300, 750, 150, 125));
            _idleAnim.addFrame(new Rectangle(450, 750, 150, 125));
            _idleAnim.addFrame(new Rectangle(600, 750, 150, 125));
            _idleAnim.addFrame(new Rectangle(750, 750, 150, 125));
            _idleAnim.addFrame(new Rectangle(900, 750, 150, 125));
            _idleAnim.Speed = 900;
            _idleAnim.Loop = true;
            _idleAnim.Center();

            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture( "end_stuff" );
            _specialAnim.addFrame(new Rectangle(0, 625, 150, 125));
            _specialAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _specialAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _specialAnim.addFrame(new Rectangle(450, 625, 150, 125));
            _specialAnim.addFrame(new Rectangle(600, 625, 150, 125));
            _specialAnim.addFrame(new Rectangle(750, 625, 150, 125));
            _specialAnim.Speed = 900;
            _specialAnim.Center();

            _currentAnimation = _idleAnim;
        }

        /// <summary>
        /// Restarts the cry timer after base.Reset so the idle phase plays again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            _cryTimer.Start();
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
        }

        protected override void _moveLeft(float gameTime)
        {
            if (_onGround)
                _personBody.ApplyForce(new Vector2(-750 * gameTime, 0));
        }

        protected override void _moveRight(float gameTime)
        {
            if (_onGround)
                _personBody.ApplyForce(new Vector2(750 * gameTime, 0));
        }

        /// <summary>
        /// This tests Expired rather than Running, so the special animation appears only after the
        /// timer finishes. FlipHorizontal is set true on whichever animation is chosen.
        /// </summary>
        protected override void _setAnimation(float gameTime)
        {
            if (_cryTimer.Expired)
                _currentAnimation = _specialAnim;
            else
                _currentAnimation = _idleAnim;
            _currentAnimation.FlipHorizontal = true;
        }
    }
}
