/*
 * A pooled lightning strike, drawn as three stacked animations above the draw position, with a
 * static, gravity-free 150x75 box body. setForce starts an 800 ms life timer. Update advances the
 * animations and that timer, turns the body on once the lowest animation reaches its fourth frame,
 * and deactivates everything when life ends. ResetForUse rewinds the animations and disables the
 * body, so damage waits for the strike frame again. Its geom is Cat22 and collides with Cat3.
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
	internal class Lightning : Projectile
	{
			Boolean _flipped;
			private Animation _anim1;
			private Animation _anim2;
			private Animation _anim3;
			Timer _life;
			public DrawableSquare Hitbox = null;
		
			public Lightning(PhysicsManager _phys) : base(_phys)
			{
				_anim1 = new Animation();
				// LightningBall registers the same sheet under the same key.
				AssetManager.Instance.AddTexture("Content/Art/Bosses/lightning_sheet", "lightning_sheet");
				_anim1.TheTexture = AssetManager.Instance.GetTexture("lightning_sheet");

				// Frames are 300x250 cells on row y=750.
				_anim1.addFrame(new Rectangle(600, 750, 300, 250));
				_anim1.addFrame(new Rectangle(900, 750, 300, 250));
				_anim1.addFrame(new Rectangle(3000, 750, 300, 250));

				_anim1.Speed = 800;
				_anim1.Center();
				_anim1.Loop = false;

				_anim2 = new Animation();
				_anim2.TheTexture = AssetManager.Instance.GetTexture("lightning_sheet");

				_anim2.addFrame(new Rectangle(3000, 750, 300, 250));
				_anim2.addFrame(new Rectangle(600, 750, 300, 250));
				_anim2.addFrame(new Rectangle(900, 750, 300, 250));
				_anim2.addFrame(new Rectangle(3000, 750, 300, 250));

				_anim2.Speed = 800;
				_anim2.Center();
				_anim2.Loop = false;

				_anim3 = new Animation();
				_anim3.TheTexture = AssetManager.Instance.GetTexture("lightning_sheet");

				// The first three frames are the same cell, which delays the strike; Update turns
				// the body on once CurrentFrame reaches 3.
				_anim3.addFrame(new Rectangle(6000, 750, 300, 250));
				_anim3.addFrame(new Rectangle(6000, 750, 300, 250));
				_anim3.addFrame(new Rectangle(6000, 750, 300, 250));
				_anim3.addFrame(new Rectangle(0, 750, 300, 250));
				_anim3.addFrame(new Rectangle(300, 750, 300, 250));
				_anim3.addFrame(new Rectangle(9000, 750, 300, 250));

				_anim3.Speed = 800;
				_anim3.Center();
				_anim3.Loop = false;


				// The force timer and the life timer both run for 800.
				_forceTimer = new Timer("");
				_forceTimer.RunTime = 800;
				_life = new Timer("", 800, false);

				_body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 150, 75, 0.1f);
				_body.LinearDragCoefficient = 1;
				_geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 150, 75, 1.0f);

				_geom.OnCollision += new CollisionEventHandler(OnCollision);
				Active = false;
				_body.IsStatic = true;
				_geom.CollisionEnabled = false;
				_geom.CollisionResponseEnabled = false;
				_geom.CollisionCategories = CollisionCategory.Cat22;
				_geom.CollidesWith = CollisionCategory.Cat3;
				_body.LinearDragCoefficient = 0.1f;
				_body.Mass = 0.1f;
				_body.IgnoreGravity = true;

				// A green outline the size of the geom's AABB, placed at the origin.
				Hitbox = new DrawableSquare(Vector2.Zero, new Vector2(_geom.AABB.Width, _geom.AABB.Height));
				Hitbox.Tint = Color.Green;
			}
		
			protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
			{
				// Cat1 and Cat13 contacts are passed over; any other contact disables the body
				// before the base handler runs.
				if (g2.CollisionCategories != CollisionCategory.Cat1 && g2.CollisionCategories != CollisionCategory.Cat13)
				{
					_body.Enabled = false;
					return base.OnCollision(g1, g2, contactList);
				}
					return true;
			}
		
			public override void setForce(Vector2 force)
			{
				_body.ApplyForce(force);
				// The life timer counts from the moment the strike is fired.
				_life.Start();
			}
		
			public override void Update(float gameTime)
			{
				// gameTime is scaled by 1000 to match the millisecond-scale run times set above.
				_anim1.Update(gameTime * 1000);
				_anim2.Update(gameTime * 1000);
				_anim3.Update(gameTime * 1000);
				_life.Update(gameTime * 1000);
				if (_life.Expired)
				{
					Active = false;
					_body.Enabled = false;
				}
				// The body turns on at the fourth frame of the lowest animation, and only while
				// life remains; before that the strike is only visual.
				if (_anim3.CurrentFrame >= 3 && !_life.Expired)
					_body.Enabled = true;
			}
		
			public override void ResetForUse()
			{
				base.ResetForUse();
				_anim1.CurrentFrame = 0;
				_anim2.CurrentFrame = 0;
				_anim3.CurrentFrame = 0;
				// The body starts disabled; Update enables it again at the strike frame.
				_body.Enabled = false;
			}
		
			public override void FlipDirection()
			{
				base.FlipDirection();
				_flipped = true;
				_sprite.FlipHorizontal = true;
				_sprite.Rotation = 50;
			}
			#region Draw
			public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
			{	
					if (Active)
					{
						// The three segments are stacked at Y offsets -330, -190 and -40 from the
						// draw position, top to bottom.
						_anim1.Draw(spriteBatch, new Vector2(drawPosition.X, drawPosition.Y - 330));
						_anim2.Draw(spriteBatch, new Vector2(drawPosition.X, drawPosition.Y - 190));
						_anim3.Draw(spriteBatch, new Vector2(drawPosition.X, drawPosition.Y - 40));
					}
			}
			#endregion
	}
}
