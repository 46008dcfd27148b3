/*
 * A pooled 40x40 lightning ball projectile with one six-frame animation. setForce pushes the
 * gravity-free body and starts a 1000 ms life timer; Update advances the animation and the timer
 * and deactivates the ball when its life ends. A Cat3 contact stops it early by freezing the body
 * and turning off collision. ResetForUse rewinds the animation, enables the body again and clears
 * any flip left from an earlier use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Projectiles
{
	internal class LightningBall : Projectile
	{
			Boolean _flipped;
			private Animation _anim;
			Timer _life;
			public DrawableSquare Hitbox = null;
		
			public LightningBall(PhysicsManager _phys) : base(_phys)
			{
				_anim = new Animation();
				AssetManager.Instance.AddTexture("Content/Art/Bosses/lightning_sheet", "lightning_sheet");
				_anim.TheTexture = AssetManager.Instance.GetTexture("lightning_sheet");
				// Six 150x125 frames on row y=375 of the shared lightning sheet.
				_anim.addFrame(new Rectangle(0, 375, 150, 125));
				_anim.addFrame(new Rectangle(150, 375, 150, 125));
				_anim.addFrame(new Rectangle(300, 375, 150, 125));
				_anim.addFrame(new Rectangle(450, 375, 150, 125));
				_anim.addFrame(new Rectangle(600, 375, 150, 125));
				_anim.addFrame(new Rectangle(750, 375, 150, 125));
				_anim.Speed = 1000;
				_anim.Center();

				_body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, 0.1f);
				_geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 40, 40, 1.0f);
				_geom.OnCollision += new CollisionEventHandler(OnCollision);
				Active = false;
				_body.IgnoreGravity = true;
				_geom.CollisionEnabled = false;
				_geom.CollisionResponseEnabled = false;
				_geom.CollisionCategories = CollisionCategory.Cat22;
				_geom.CollidesWith = CollisionCategory.Cat3;
				_body.LinearDragCoefficient = 0.1f;
				_body.Mass = 0.1f;
				_forceTimer = new Timer("");
				_forceTimer.RunTime = 3000;
				_life = new Timer("", 1000, false);

				Hitbox = new DrawableSquare(Vector2.Zero, new Vector2(_geom.AABB.Width, _geom.AABB.Height));
				Hitbox.Tint = Color.Green;
			}
		
			protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
			{
				// Only a Cat3 contact ends the ball early, making it inactive, static and
				// non-colliding; returning true leaves the contact itself in place.
				if (g2.CollisionCategories == CollisionCategory.Cat3)
				{ 
					Active = false;
					_body.IsStatic = true;
					_geom.CollisionEnabled = false;
				}
				return true;
			}
		
			public override void setForce(Vector2 force)
			{
				_body.ApplyForce(force);
				// The life timer counts from the moment the ball is fired.
				_life.Start();
			}
		
			public override void Update(float gameTime)
			{
				_anim.Update(gameTime * 1000);
				_life.Update(gameTime * 1000);
				// When its life ends the body is disabled, whereas a Cat3 hit makes it static
				// instead.
				if (_life.Expired)
				{
					Active = false;
					_body.Enabled = false;
				}
			}
		
			public override void ResetForUse()
			{
				base.ResetForUse();
				_anim.CurrentFrame = 0;
				// Unlike Lightning, the body is enabled at once, and the flip from a previous use
				// is undone.
				_body.Enabled = true;
				_anim.FlipHorizontal = false;
				_flipped = false;
			}
		
			public override void FlipDirection()
			{
				base.FlipDirection();
				_flipped = true;
				// Draw uses only _anim, so the flip shows through the animation.
				_anim.FlipHorizontal = true;
				_sprite.Rotation = 50;
			}
			#region Draw
			public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
			{	
					if (Active)
					{
						_anim.Draw(spriteBatch, drawPosition);
					}
			}
			#endregion
	}
}
