using System;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
namespace Soldier.Projectiles
{
    /// <summary>
    /// Projectile that tilts toward the ground as it flies and is removed on its first collision.
    /// </summary>
    class Arrow : Projectile
    {
        private bool _flipped; //telling if the arrow is being flipped
        private bool _friendly; //telling if the arrow is on the player team
        public bool Downward; //telling if the arrow is facing downward

        //constructor
        public Arrow(PhysicsManager _phys) : 
            base(_phys) 
        {
            //create the sprite
            _sprite = new Sprite("projectile", new Rectangle(0, 16, 42, 13)); //projectile sprite
            _sprite.Center();

            //Arrows collide with the Player Ranged and Enemy Ranged
            _geom.CollisionCategories = CollisionCategory.Cat22;
            //Arrows collide with just Terrain
            _geom.CollidesWith = CollisionCategory.Cat3;

            //this can be moved to the Tower class
            _body.LinearDragCoefficient = .5f;
            // Drag and mass shape the arc that setForce gives the arrow.
            _body.Mass = 5f;

            _forceTimer = new Timer("");
            // Force timer runs for up to ten seconds unless a hit stops it.
            _forceTimer.RunTime = 10000f; //10 sec
        }

        //when the arrow collide gets damages an enemie or stops
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Moved before any checks, so the arrow leaves the play area on every collision,
            // including those handled by the base class; an arrow that hits the door block stays
            // where it hit.
            if (g2.CollisionCategories != CollisionCategory.Cat13)
            {
                _body.Position = new Vector2(float.NegativeInfinity, float.NegativeInfinity); //move the projectile far way, Physics will clean it up
            }

            //if the arrow hits the ground or the red block on top of the castle door
            if (g2.CollisionCategories == CollisionCategory.Cat1 || g2.CollisionCategories == CollisionCategory.Cat13)
            {
                //nothing cuases the rox to damage something
                if (g2.CollisionCategories == CollisionCategory.Cat2 || g2.CollisionCategories == CollisionCategory.Cat13)
                {
                    _forceTimer.Stop();
                    _body.IsStatic = true;
                    _geom.CollisionEnabled = false;
                    Active = false;
                    AudioManager.Instance.PlaySound("WeaponSounds", "projectile_break", new Vector3(Position.X, Position.Y, 0));
                    return true; //this projectile won't be damaging anything
                }
                return true; //this projectile won't be damaging anything
            }
           
            // Every other category falls to the base class, which handles damage.
            return base.OnCollision(g1, g2, contactList); 
        }

        //sets the trajectory of the arrow
        public override void setForce(Vector2 force)
        {
            // Force is applied once here; after that, drag and gravity shape the flight.
            _body.ApplyForce(force);
        }

        //update the arrow
        public override void Update(float gameTime)
        {

            // Downward arrows are fixed at 45 degrees, mirrored to 315 when flipped, and skip the
            // gradual turn.
            if (Downward)
            {
                if (_flipped)
                {
                    _sprite.Rotation = 315.0f;
                }
                else
                {
                    _sprite.Rotation = 45.0f;
                }
                    return;
            }
            
            //turns the arrow down
            if (_flipped)
            {
                // Flipped arrows start at 50 and turn by decreasing the angle, at 200 degrees per
                // unit of gameTime, while they stay in this range.
                if (_sprite.Rotation > 280.0f || _sprite.Rotation <= 50.0f)
                {
                    _sprite.Rotation -= 200 * gameTime;
                    return;
                }
            }
            if (!_flipped)
            {
                // Unflipped arrows start at 310 and turn by increasing the angle while they stay
                // in this range.
                if (_sprite.Rotation >= 309.0f || _sprite.Rotation < 80.0f)
                {
                    _sprite.Rotation += 200 * gameTime;
                }
                return;
            }

        }

        //reset the arrow
        public override void ResetForUse()
        {
            base.ResetForUse();
            // 310 lies inside the unflipped turning range, so a reused arrow starts tilting again
            // at once.
            _sprite.Rotation = 310.0f;
            _flipped = false;
            _sprite.FlipHorizontal = false;
            Downward = false;
            // Collisions are switched back on here because hitting the door block switches them
            // off.
            _geom.CollisionEnabled = true;
        }

        //flips the arrows
        public override void FlipDirection()
        {
            base.FlipDirection();
            //flip
            _flipped = true;
            _sprite.FlipHorizontal = true;
            // Flipped arrows start at 50 degrees, mirroring the unflipped start of 310.
            _sprite.Rotation = 50.0f;
        }

        //radio check to see if this projectile belongs to the soldier of the enemies
        public override Boolean Friendly
        {
            get { return _friendly; }
            set
            {
                // The side decides the categories. Player arrows use Cat4 and hit terrain, the
                // boss hit box (Cat12), Cat15 and Cat17. Enemy arrows use Cat14 and hit Cat1,
                // Cat15 and Cat3.
                if (value)
                {
                    //collide with Player melee, boss projectile, and terrain
                    _geom.CollisionCategories = CollisionCategory.Cat4;
                    _geom.CollidesWith = CollisionCategory.Cat1 | CollisionCategory.Cat12 | CollisionCategory.Cat15 | CollisionCategory.Cat17;
                }
                else
                {
                    //collide with Player ranged, enemy projectile, and terrain
                    _geom.CollisionCategories = CollisionCategory.Cat14;
                    _geom.CollidesWith = CollisionCategory.Cat1 | CollisionCategory.Cat15 | CollisionCategory.Cat3 ;

                }
                // The flag is stored after the categories are set, so reading it always matches
                // the current collision setup.
                _friendly = value;
            }
        }
    }
}
