/*
 * Holds enemy behaviour built on Enemy: a 40 by 40 melee hitbox, default timings, and the timers
 * for warnings, waits, stun and deflection. Update advances those timers after the base update.
 * Contacts and separations switch drag between 50 and 20, and a contact outside the zone's
 * vertical band or at a Y speed above 750 kills the enemy. CreateZone turns a level rectangle into
 * the _bounds band that subclasses test against.
 */
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Enemies
{
    class GenericEnemy : Enemy
    {
        protected float _shootWaitTime;

        protected Timer _deflectCooldown;

        protected Timer _attackWait;
        protected Timer _attackWarningTimer;
        protected Timer _projectileWarningTimer;
        protected Timer _waitTimer;
        protected Timer _waitTimerCooldown;
        protected Timer _stunTimer;

        protected Animation _attackWarningMelee;

        protected Rectangle _bounds;

        protected bool _stunned;

        public GenericEnemy(Vector2 position, string name, Kapow.Kapow2D.PhysicsManager _phys)
            : base(position, name, _phys)
        {
            // Melee hitbox: a sensor with no collision response that reports only contacts with
            // Cat3 to MeleeCollision. Its body starts disabled.
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, .1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40, 40);
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;
            _meleeGeom.OnCollision += new CollisionEventHandler(MeleeCollision);
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            _shootWaitTime = 600;
            _projectileTimer.RunTime = 800;

            _personBody.Position = position;

            _deflectCooldown = new Timer("");
            _deflectCooldown.RunTime = 200;
            _deflectCooldown.Start();

            _stunTimer = new Timer("");
            _stunTimer.RunTime = 2500;

            _attackWait = new Timer("");
            _attackWait.RunTime = 1000;

            _attackWarningTimer = new Timer("");
            _attackWarningTimer.RunTime = 200;

            _waitTimer = new Timer("");
            _waitTimer.RunTime = 300;

            _waitTimerCooldown = new Timer("");
            _waitTimerCooldown.RunTime = 1000;
            // Started at construction, so a subclass testing Expired gets its first dodge once
            // this run time has passed.
            _waitTimerCooldown.Start();
            // The jump timer is made 50 shorter than the value Enemy gives it.
            _jumpTimer.RunTime -= 50;

            Name = name;

            _stunned = false;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // After the base update, this advances each timer created in the constructor with new
            // Timer.
            base.Update(gameTime, _projectileManager);
            _stunTimer.Update(gameTime);
            _attackWait.Update(gameTime);
            _attackWarningTimer.Update(gameTime);
            _waitTimer.Update(gameTime);
            _waitTimerCooldown.Update(gameTime);
            _deflectCooldown.Update(gameTime);
        }

        protected override void OnSeparation(Geom g1, Geom g2)
        {
            base.OnSeparation(g1, g2);
            // Drag drops to 20 when a contact ends and returns to 50 on the next contact, so the
            // body slows faster while touching something.
            _personBody.LinearDragCoefficient = 20;
        }

        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            base.OnCollision(g1, g2, contactList);
            _personBody.LinearDragCoefficient = 50;

            // A contact more than 300 below the zone bottom, or above its top, kills at once.
            // Otherwise a contact at a Y speed above 750 kills and knocks the body away. With
            // bounds Top 250 and Bottom 550, contacts at Y 851 or Y 249 are fatal.
            if (_health > 0 && (Position.Y > _bounds.Bottom+300 || Position.Y < _bounds.Top))
            {
                _health = 0;
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            }
            else if (_personBody.LinearVelocity.Y > 750)
            {
                _health = 0;
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _knockAway();
            }

            // An expired throw timer is cleared on the next contact.
            if (_thrownTimer.Expired)
            {
                _thrownTimer.Reset();
            }

            return true;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            base.Draw(spriteBatch, drawPosition);
        }

        protected override void _setAnimation(float gameTime)
        {
            base._setAnimation(gameTime);

            // The warning frame overrides the base choice. The melee warning yields to a running
            // slash; the projectile warning does not.
            if (_attackWarningTimer.Running && !_meleeTimer.Running)
            {
                _currentAnimation = _attackWarningMelee;
                _currentAnimation.FlipHorizontal = _flipSprite;
            }
            if (_projectileWarningTimer.Running)
            {
                _currentAnimation = _attackWarningMelee;
                _currentAnimation.FlipHorizontal = _flipSprite;
            }

        }

        protected bool _canJump()
        {
            // Jumping needs the enemy grounded with no jump, shot, slash or get-up running.
            if (!_jumpTimer.Running && !_projectileTimer.Running && !_meleeTimer.Running && !_getUpTimer.Running && _onGround)
            {
                return true;
            }

            return false;
        }

        protected override void _knockAway()
        {
            base._knockAway();
            // The thrown animation restarts from its first frame and any stun is cancelled.
            _thrownAnim.CurrentFrame = 0;
            _stunTimer.Reset();
            _stunned = false;
        }

        public override void CreateZone(Rectangle r)
        {
            // r is read as centred on X. With r at X 1000, Y 500 and width 800, the bounds span X
            // 640 to 1360, with 40 trimmed from each side. In Y they span 250 to 550, which is 250
            // above r.Y to 50 below it.
            _bounds = new Rectangle(r.X - r.Width / 2 + 40, r.Y - 250, r.Width - 80, 300);
        }
    }
}
