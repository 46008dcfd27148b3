/*
 * An outro character that shows a non-looping blush animation until a 4000 timer started at
 * construction expires, then switches to a two-frame idle. Init must be given the name of a
 * texture already loaded into AssetManager. Person.Update calls _setAnimation every frame, and
 * that choice replaces whatever Init put in _currentAnimation. NPC's _move is empty, so the
 * ground-only pushes below act only when something else calls them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.IntroChar
{
    class OldGuyOutroNinja : NPC
    {
        Timer _doBlush;

        public OldGuyOutroNinja(PhysicsManager _phys)
            : base(_phys)
        {
            // Started in the constructor, so the blush is timed from spawn, not from the first
            // Update.
            _doBlush = _timerManager.AddTimer("", 4000, false);
            _doBlush.Start();
        }

        public override void Init(string _filename)
        {
            _specialAnim = new Animation();
            _specialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            // All frames are 150 by 125 on the row at y 125. The four identical frames at x 0 hold
            // the first pose for four frame times, and then x steps by 150 from 150 to 750.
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
            // _setAnimation replaces this on the first Update, before any animation is advanced or
            // drawn.
            _currentAnimation = _runAnim;
        }

        public override void Reset()
        {
            base.Reset();
            _doBlush.Start();
            // The blush does not loop, so it is rewound for the replay.
            _specialAnim.CurrentFrame = 0;
        }

        /// <summary>
        /// Adds nothing to the base update, so the timers, physics gating and the _setAnimation
        /// choice all come from Person.
        /// </summary>
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
        }

        /// <summary>
        /// Unlike Person's version, this has no speed cap, thrown check or facing change, and it
        /// pushes only while grounded.
        /// </summary>
        protected override void _moveLeft(float gameTime)
        {
            if (_onGround)
            {
                _personBody.ApplyForce(new Vector2(-750f * gameTime, 0.0f));
            }
        }

        protected override void _moveRight(float gameTime)
        {
            if (_onGround)
            {
                _personBody.ApplyForce(new Vector2(750f * gameTime, 0.0f));
            }
        }

        protected override void _setAnimation(float gameTime)
        {
            // Blush for as long as the timer has not expired, then idle from then on.
            if (!_doBlush.Expired)
            {
                _currentAnimation = _specialAnim;
                return;
            }
            _currentAnimation = _idleAnim;
        }
    }
}
