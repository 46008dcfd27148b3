/*
 * A throwable gold bag with a 51 by 43 rectangle body in collision category 2 that collides only
 * with category 1, drawn from one region of a shared furniture texture. Throw, Drop and ThrowUp
 * each call the Holdable base first, then spin the body with torque, push it with an impulse and
 * clear InHand. Drop and ThrowUp also arm a coin sound, which the next collision plays once and
 * then disarms.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Holdables
{
    public class GoldBag : Holdable
    {
        /// <summary>
        /// Set by Drop and ThrowUp and cleared by the first collision after that, so the coin sound
        /// plays once per release and not on every contact.
        /// </summary>
        bool _canNoise;

        public GoldBag(PhysicsManager _phys)
        {
            // Width 51, height 43 and mass 5, the same size as the sprite's source rectangle, so
            // the physics outline matches the art.
            _body = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 51f, 43f, 5f);
            _body.LinearDragCoefficient = 10f;
            _geom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _body, 51f, 43f);
            _geom.CollisionCategories = CollisionCategory.Cat2;
            _geom.CollidesWith = CollisionCategory.Cat1;
            _geom.OnCollision += OnCollision;

            AssetManager.Instance.AddTexture("Content/Art/Level Art/level_furniture_general", "level_furniture_general");
            _sprite = new Sprite("level_furniture_general", new Rectangle(782, 276, 51, 43));
            _sprite.Center();
        }

        public override void Throw(bool flip)
        {
            base.Throw(flip);
            _body.ApplyTorque(9000f);
            // Negative Y points up on screen, and flip mirrors only the X part: false gives (4000,
            // -5000) and true gives (-4000, -5000).
            if (!flip)
            {
                _body.ApplyImpulse(new Vector2(4000, -5000));
            }
            else
            {
                _body.ApplyImpulse(new Vector2(-4000, -5000));
            }
            InHand = false;
        }

        public override void Drop()
        {
            base.Drop();
            _body.ApplyTorque(9000f);
            _body.ApplyImpulse(new Vector2(0, -5000));
            InHand = false;
            _canNoise = true;
        }

        public override void ThrowUp()
        {
            base.ThrowUp();
            _body.ApplyTorque(9000f);
            // Twice Drop's upward push and no sideways part, so the bag rises straight up.
            _body.ApplyImpulse(new Vector2(0, -10000));
            InHand = false;
            _canNoise = true;
        }

        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            if (_canNoise)
            {
                AudioManager.Instance.PlaySound("WeaponSounds", "coin_drop", new Vector3(Position.X, Position.Y, 0.0f));
                _canNoise = false;
            }

            // The sound step never changes the outcome, because the base handler's result is
            // returned as is.
            return base.OnCollision(g1, g2, contactList);
        }
    }
}
