/*
 * A shuriken projectile whose collision categories follow its Friendly flag: a hostile one can be
 * deflected by a Cat15 contact, which turns it friendly and lethal with a larger reversed force.
 * Its force timer pushes for 10000 ms before gravity returns, and ResetForUse turns gravity off
 * and restores the star sprite and non-lethal state. OnCollision parks any hit slower than 700
 * horizontally, and Update spins the sprite in the direction of the force.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace Soldier.Projectiles
{
    class Shuriken: Projectile
    {
        private bool _friendly;
        private Sprite _altSprite;
        public bool Lethal;

        public Shuriken(PhysicsManager _phys) : base(_phys)
        {
            _sprite = new Sprite("projectile", new Rectangle(130, 39, 20, 20));
            _sprite.Origin = new Vector2(7.5f, 7.5f);
            _altSprite = new Sprite("projectile", new Rectangle(64, 0, 38, 26));
            _altSprite.Center();
            // Same category pair the Friendly setter assigns for true; any later Friendly
            // assignment replaces it.
            _geom.CollisionCategories = FarseerGames.FarseerPhysics.CollisionCategory.Cat4;
            _geom.CollidesWith = FarseerGames.FarseerPhysics.CollisionCategory.Cat1 | FarseerGames.FarseerPhysics.CollisionCategory.Cat12 | FarseerGames.FarseerPhysics.CollisionCategory.Cat15 | FarseerGames.FarseerPhysics.CollisionCategory.Cat17;
            _forceTimer = new Timer("");
            // The base timer counts milliseconds, so the push lasts 10 seconds.
            _forceTimer.RunTime = 10000;
        }

        /// <summary>
        /// True picks the 20×20 star, false the 17×25 sprite; either is centred, and ResetForUse
        /// puts the star back.
        /// </summary>
        public void setType(bool isStar)
        {
            if (isStar)
            {
                _sprite = new Sprite("projectile", new Rectangle(130, 39, 20, 20));
            }
            else
            {
                _sprite = new Sprite("projectile", new Rectangle(0, 32, 17, 25));
            }
            _sprite.Center();
        }

        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            Kapow.GameDebugTools.DebugSystem.Instance.DebugCommandUI.Echo("Star veloc: " + _body.LinearVelocity.X);
            // Where it hit, for the break sound below, which plays after the body is moved away.
            Vector3 hit = new Vector3(Position.X, Position.Y, 0);
            // A horizontal speed of 700 or less either way, for example 500 or exactly -700, stops
            // the shuriken: it is parked and moved far off to float.MinValue.
            if (!(_body.LinearVelocity.X > 700 || _body.LinearVelocity.X < -700))
            {
                _forceTimer.Stop();
                _body.IsStatic = true;
                _geom.CollisionEnabled = false;
                Active = false;

                // Played before the move below, so Position is still the contact point.
                Kapow.AudioManager.Instance.PlaySound("WeaponSounds", "deflect", new Vector3(Position.X, Position.Y, 0));
                _body.Position = new Vector2(float.MinValue, float.MinValue);
                return true;
            }

            // A deflect (Cat15) on a non-friendly shuriken reverses it at twice the horizontal
            // speed, gives it a random vertical force in the range -250 to 249, doubles the force
            // and marks it friendly and lethal. For example, a velocity X of -800 becomes 1600.
            if (g2.CollisionCategories == FarseerGames.FarseerPhysics.CollisionCategory.Cat15 && !Friendly)
            {
                Kapow.AudioManager.Instance.PlaySound("WeaponSounds", "deflect", new Vector3(Position.X, Position.Y, 0));
                _body.LinearVelocity = new Vector2(_body.LinearVelocity.X * -2, _body.LinearVelocity.Y);
                this._force.Y = this._ranGen.Next(-250, 250);
                this._force.X *= 2;
                _geom.Tag = "lethal";
                _sprite = _altSprite;
                // Runs after the doubling, so a force X of 300 becomes 600 and then -600.
                FlipDirection();
                // Switches to the friendly category set, which can hit Cat12 and Cat17 but no
                // longer Cat3.
                this.Friendly = true;
                Lethal = true;
                return true;
            }
            else
            {
                // Any other contact at speed first moves the body off to float.MinValue, before
                // the category tests below decide what else happens.
                _body.Position = new Vector2(float.MinValue, float.MinValue);
            }

            // Contacts other than Cat1 or Cat13 use the base rules for deflecting and parking.
            if (g2.CollisionCategories != FarseerGames.FarseerPhysics.CollisionCategory.Cat1 && g2.CollisionCategories != FarseerGames.FarseerPhysics.CollisionCategory.Cat13)
                return base.OnCollision(g1, g2, contactList);

            // A hostile shuriken hitting Cat13 breaks; hitting Cat1 only moves it away (handled
            // above) and leaves it active.
            if ((g2.CollisionCategories == FarseerGames.FarseerPhysics.CollisionCategory.Cat2) || 
                (g2.CollisionCategories == FarseerGames.FarseerPhysics.CollisionCategory.Cat13 && !Friendly))
            {
                _body.Position = new Vector2(float.MinValue, float.MinValue);
                _forceTimer.Stop();
                _body.IsStatic = true;
                _geom.CollisionEnabled = false;
                Active = false;
                Kapow.AudioManager.Instance.PlaySound("WeaponSounds", "projectile_break", hit);
                return true;
            }

            // A friendly shuriken hitting Cat13 also ends here, moved away but still active.
            return true;

        }

        public override void Update(float gameTime)
        {
            base.Update(gameTime);

            // Sources taller than 16 pixels spin at 1200 per second, others at 500; a 1/60 s frame
            // with positive force X adds 20 to the rotation.
            if (_sprite.Source.Height > 16)
            {
                if (this._force.X > 0)
                {
                    _sprite.Rotation += 1200 * gameTime;
                }
                else
                {
                    _sprite.Rotation -= 1200 * gameTime;
                }
            }
            else
            {
                if (this._force.X > 0)
                {
                    _sprite.Rotation += 500 * gameTime;
                }
                else
                {
                    _sprite.Rotation -= 500 * gameTime;
                }
            }
        }

        public override void ResetForUse()
        {
            base.ResetForUse();
            // Gravity stays off only until the force timer stops, when base Update turns it back
            // on.
            _body.IgnoreGravity = true;
            _geom.Tag = "";
            _sprite = new Sprite("projectile", new Rectangle(130, 39, 20, 20));
            _sprite.Center();
            // Friendly is not changed here, so the collision categories stay as last set.
            Lethal = false;
        }

        #region Class Properties
        public override Boolean Friendly
        {
            get { return _friendly; }
            // Hostile shurikens use Cat14 and hit Cat1, Cat3 and Cat15; friendly ones use Cat4 and
            // hit Cat1, Cat12, Cat15 and Cat17.
            set
            {
                if (value)
                {
                    _geom.CollisionCategories = FarseerGames.FarseerPhysics.CollisionCategory.Cat4;
                    _geom.CollidesWith = FarseerGames.FarseerPhysics.CollisionCategory.Cat1 | FarseerGames.FarseerPhysics.CollisionCategory.Cat12 | FarseerGames.FarseerPhysics.CollisionCategory.Cat15 | FarseerGames.FarseerPhysics.CollisionCategory.Cat17;
                }
                else
                {
                    _geom.CollisionCategories = FarseerGames.FarseerPhysics.CollisionCategory.Cat14;
                    _geom.CollidesWith = FarseerGames.FarseerPhysics.CollisionCategory.Cat1 | FarseerGames.FarseerPhysics.CollisionCategory.Cat3 | FarseerGames.FarseerPhysics.CollisionCategory.Cat15;
                }
                this._friendly = value;
            }
        }

        #endregion
    }
}
