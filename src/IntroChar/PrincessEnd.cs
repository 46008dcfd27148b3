/*
 * Scripts the princess in the ending scene with three timers started together in Init and again in
 * Reset. During the first second of the 2000 ms fall timer she is held on the first fall frame.
 * From the end of the 3000 ms look timer until the 3800 ms kiss timer ends, she is pushed left,
 * and after that she plays the special animation. _setAnimation maps these timer states to an
 * animation. Init creates the timers and must run before Update or Reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier.IntroChar
{
	internal class PrincessEnd : NPC
	{
			Animation _prison;
			Timer _fallTimer;
			Timer _lookTimer;
			Timer _kissTimer;
		
			public PrincessEnd(PhysicsManager _phys)
				:base(_phys)
			{
				Position = new Vector2(2459, 137);
			}
		
			public override void Init(string _filename)
			{
				// All three start at the same moment, so their run times act as cues: the fall
				// ends at 2 s, walking runs from 3 s to 3.8 s, and the special animation follows.
				_fallTimer = _timerManager.AddTimer("", 2000.0f, false);
				_lookTimer = _timerManager.AddTimer("", 3000.0f, false);
				_kissTimer = _timerManager.AddTimer("", 3800.0f, false);
				_fallTimer.Start();
				_lookTimer.Start();
				_kissTimer.Start();
				
				#region Run animation
				// Every animation cuts 150x125 frames from one sheet: run from row y=250, special
				// and idle from y=375, prison and fall from y=500.
				_runAnim = new Animation();
				_runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
	
				_runAnim.addFrame(new Rectangle(0, 250, 150, 125));
				_runAnim.addFrame(new Rectangle(150, 250, 150, 125));
				_runAnim.addFrame(new Rectangle(300 , 250, 150, 125));
				_runAnim.addFrame(new Rectangle(450 , 250, 150, 125));
				_runAnim.addFrame(new Rectangle(600 , 250, 150, 125));
				_runAnim.addFrame(new Rectangle(750 , 250, 150, 125));
				_runAnim.addFrame(new Rectangle(900 , 250, 150, 125));
				
				_runAnim.Speed = 400;
				_runAnim.Loop = true;
				_runAnim.Center();
				#endregion	
		
				#region Special animation
				_specialAnim = new Animation();
				_specialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
	
				// Frames run forward and then back and do not loop, so the special animation ends
				// on the same pose it started with.
				_specialAnim.addFrame(new Rectangle(0, 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(150, 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(300 , 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(450 , 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(450 , 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(300 , 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(150 , 375, 150, 125));
				_specialAnim.addFrame(new Rectangle(0 , 375, 150, 125));

				
				_specialAnim.Speed = 800;
				_specialAnim.Loop = false;
				_specialAnim.Center();
				#endregion	
		
				#region Idle animation
				_idleAnim = new Animation();
				_idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
	
				_idleAnim.addFrame(new Rectangle(750, 375, 150, 125));
				_idleAnim.addFrame(new Rectangle(900, 375, 150, 125));
				_idleAnim.addFrame(new Rectangle(1050, 375, 150, 125));
				_idleAnim.Speed = 1000;
				_idleAnim.Loop = true;
				_idleAnim.Center();
				#endregion	
		
				#region Prison animation
				_prison = new Animation();
				_prison.TheTexture = AssetManager.Instance.GetTexture(_filename);
	
				_prison.addFrame(new Rectangle(0, 500, 150, 125));
				_prison.addFrame(new Rectangle(150, 500, 150, 125));
				_prison.addFrame(new Rectangle(300 , 500, 150, 125));
				_prison.addFrame(new Rectangle(450 , 500, 150, 125));
					
				_prison.Speed = 1000;
				_prison.Loop = true;
				_prison.Center();
				#endregion	
		
				#region Fall animation
					_fallAnim = new Animation();
				_fallAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
	
				_fallAnim.addFrame(new Rectangle(600, 500, 150, 125));
				_fallAnim.addFrame(new Rectangle(750, 500, 150, 125));
				_fallAnim.addFrame(new Rectangle(900 , 500, 150, 125));
				_fallAnim.addFrame(new Rectangle(1050 , 500, 150, 125));
				_fallAnim.addFrame(new Rectangle(1200 , 500, 150, 125));
				_fallAnim.addFrame(new Rectangle(1350 , 500, 150, 125));
				_fallAnim.Speed = 800;
				_fallAnim.Loop = false;
				_fallAnim.Center();
				#endregion	
		
				// Starts on the fall animation, to match the fall timer started above.
				_currentAnimation = _fallAnim;
			}
		
			public override void Reset()
			{
				base.Reset();
				// Restarting all three timers together replays the scene from the fall; the
				// non-looping special animation is rewound to frame 0.
				_fallTimer.Start();
				_lookTimer.Start();
				_kissTimer.Start();
				_specialAnim.CurrentFrame = 0;
			}
		
			public override void Update(float gameTime, ProjectilesManager _projectileManager)
			{
				base.Update(gameTime, _projectileManager);
				// For the first 1000 ms she is held at (2489,137), 30 units right of the
				// constructor spot, on fall frame 0, so the fall frames play only after that.
				if (_fallTimer.ElapsedTime < 1000)
				{
					_fallAnim.CurrentFrame = 0;
					Position = new Vector2(2489, 137);
				}
				// Walks left only after the look timer ends and before the kiss timer ends.
				if (_kissTimer.Running && _lookTimer.Expired)
					_moveLeft(gameTime);
			}
		
			protected override void _moveLeft(float gameTime)
			{
				// Force scales with frame time and applies only on the ground: a gameTime of 0.016
				// gives a push of -12.
				if (_onGround)
					_personBody.ApplyForce(new Vector2(-750 * gameTime, 0));
			}
		
			protected override void _moveRight(float gameTime)
			{
				if (_onGround)
					_personBody.ApplyForce(new Vector2(750 * gameTime, 0));
			}
		
			protected override void _setAnimation(float gameTime)
			{
					// Order matters: a running fall timer wins, then an ended kiss timer, then an
					// ended look timer, otherwise idle. At 3.5 s this picks the run animation.
					if (_fallTimer.Running)
					_currentAnimation = _fallAnim;
					else if (_kissTimer.Expired)
					_currentAnimation = _specialAnim;
					else if (_lookTimer.Expired)
					_currentAnimation = _runAnim;
					else
					_currentAnimation = _idleAnim;
				// Whatever is picked is drawn mirrored horizontally.
				_currentAnimation.FlipHorizontal = true;
			}
	}
}
