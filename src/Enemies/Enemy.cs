/*
 * Extends Person with player awareness and hit reactions for an enemy. Each Update runs the base
 * update and then Alert, which compares PlayerPosition with the enemy's position and facing and
 * keeps Active true for a 2500 ms window after each sighting. While Active is false, the movement
 * blocks are lifted. DamageCollision picks a reaction from the other geom's category and tag,
 * lowering _health and knocking the enemy away. Once _health sits at exactly 0 and the body has
 * settled, Update raises the global breath effect; Recreate and Reset ready a pooled enemy for
 * another use.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace Soldier.Enemies
{
    public class Enemy : Person
    {
        public String Name;
        /// <summary>
        /// Read by Alert, CheckForPlayer, playerNearY and InCombatArea; nothing in this class
        /// assigns it, so it holds whatever was last set from outside.
        /// </summary>
        public Vector2 PlayerPosition { get; set; }
        public Boolean PlayerAttacking;
        public Boolean PlayerOnground;
        public Boolean PlayerDead;
        public Boolean NeedZone;
        public Boolean ProjNear;
        public Boolean WaitHere;
        protected Timer _dodgeProjCoolOff;
        protected Timer _alertCooldown;
        /// <summary>
        /// Set by Alert and kept true until the alert cooldown expires without a new sighting;
        /// while false, Update clears both movement blocks.
        /// </summary>
        public Boolean Active;

        
        /// <summary>
        /// Cleared by Recreate when a stored enemy is placed again.
        /// </summary>
        public Boolean Reuse;
        public int Order;

        protected virtual void _chasePlayer(float gameTime)
        { 
            
        }

        protected virtual void _patrol(float gameTime)
        {
            
        }

        public virtual void CreateZone(Rectangle r)
        { 
            
        }

        /// <summary>
        /// Places the body and shadow at position and records it as OrigPosition; the dodge and
        /// alert timers made here are started later by DodgeProjectile and Alert.
        /// </summary>
        public Enemy(Vector2 position, String name, PhysicsManager _phys) : base(_phys)
        {
            _personBody.Position = position;
            OrigPosition = position;
            _dodgeProjCoolOff = _timerManager.AddTimer("Dodge Proj Cool Off", 500.0f, false);
            _alertCooldown = _timerManager.AddTimer("Alert Cool Off", 2500.0f, false);
            Name = name;
            DropShadow.Position = position;
            AssetManager.Instance.AddTexture("Content/Art/People/alert", "enealert");
        }

        public virtual Boolean Enabled
        {
            get
            {
                // A thrown enemy counts as enabled while its throw timer runs and, after that,
                // until it lands, even at zero health; only then does a dead enemy report false.
                if (_thrownTimer.Running || (_thrownTimer.Expired && !_onGround))
                    return true;
                if (_health <= 0)
                    return false;
                return _personBody.Enabled;
            }
            set
            {
                // Setting switches the movement body and the hit body together, while the getter
                // reads only _personBody.
                _personBody.Enabled = value;
                _personHitBody.Enabled = value;
            }
        }

        protected Boolean playerNearY()
        {
            return PlayerPosition.Y > Position.Y - 100 && PlayerPosition.Y < Position.Y + 100;
        }

        public virtual void Alert()
        {
            // Clears Active first, so an expired window ends the alert unless a sighting below
            // restarts it in this same call.
            if (_alertCooldown.Expired)
                Active = false;
            // Needs a live enemy, the player in the combat band and within 800 units horizontally;
            // an enemy at X=1000 accepts a player between 200 and 1800, bounds exclusive.
            if (InCombatArea() && _health > 0 && PlayerPosition.X > Position.X - 800 && PlayerPosition.X < Position.X + 800)
            {
                // Within 120 units the player is noticed on either side; beyond that only on the
                // facing side, where unflipped looks toward +X. At X=1000 unflipped, a player at
                // 1500 alerts and one at 500 does not.
                if (PlayerPosition.X > Position.X - 120 && PlayerPosition.X < Position.X + 120)
                {
                    Active = true;
                    _alertCooldown.Start();
                }
                else if (!_flipSprite && PlayerPosition.X > Position.X)
                {
                    Active = true;
                    _alertCooldown.Start();
                }
                else if (_flipSprite && PlayerPosition.X < Position.X)
                {
                    Active = true;
                    _alertCooldown.Start();
                }
            }
        }

        public Boolean CheckForPlayer()
        {
            // Narrower than Alert: 75 units vertically and up to 500 ahead, bounds exclusive, with
            // no health check. An enemy at (1000,300) that is flipped sees a player at (600,350)
            // but not one at (400,350).
            Boolean retVal = false;
                if (!_flipSprite
                && PlayerPosition.Y > Position.Y - 75 && PlayerPosition.Y < Position.Y + 75
                && PlayerPosition.X > Position.X && PlayerPosition.X < Position.X + 500)
                    retVal = true;
                else if (_flipSprite
                && PlayerPosition.Y > Position.Y - 75 && PlayerPosition.Y < Position.Y + 75
                && PlayerPosition.X < Position.X && PlayerPosition.X > Position.X - 500)
                    retVal = true;
            return retVal;
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
            Alert();
            if (!Active)
            {
                _canMoveLeft = true;
                _canMoveRight = true;
            }
            // The breath effect fires once: health must be exactly 0, the enemy grounded, moving
            // slower than 100 horizontally and not mid-throw. Dropping health to -1 afterwards
            // stops the test from passing again.
            if (_health == 0 && _onGround
                && _personBody.LinearVelocity.X > -100
                && _personBody.LinearVelocity.X < 100
                && !_thrownTimer.Running)
            {
                Game.SHOWBREATH = true;
                Game.SHOWBREATHLOC = Position;
                Game.FLIPBREATH = _flipSprite;
                _health--;
            }
        }

        protected void DodgeProjectile()
        {
            if (ProjNear && _onGround && !_dodgeProjCoolOff.Running)
            {
                // The cooldown starts before the roll, so a failed roll also blocks another try
                // for 500 ms.
                _dodgeProjCoolOff.Start();
                // Next(100) gives 0 to 99, so only 31 to 99 jump, 69 chances in 100; the jump
                // animation is rewound to play from its start.
                if (_ranGen.Next(100) > 30)
                {
                    _jumpAnim.CurrentFrame = 0;
                    _jumpTimer.Start();
                }
            }
        }

        protected Boolean InCombatArea()
        {
            // The player must be within 100 units vertically, or, while the enemy is airborne,
            // anywhere from Position.Y-400 to Position.Y+150.
            return (PlayerPosition.Y > Position.Y - 100 && PlayerPosition.Y < Position.Y + 100) ||
                (PlayerPosition.Y > Position.Y - 400 && PlayerPosition.Y < Position.Y + 150 && !_onGround);
        }
        #region Draw
        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
                    base.Draw(spriteBatch, drawPosition);
        }
        #endregion

        protected override Boolean DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Cat4 geoms with X speed from -700 to 700 are ignored with no hit flash: a speed of
            // 650 returns here, while 750 reaches the Cat4 branch below.
            if (g2.CollisionCategories == CollisionCategory.Cat4
                && !(g2.Body.LinearVelocity.X > 700)
                && !(g2.Body.LinearVelocity.X < -700))
                return true;

            // Every contact that is not ignored flashes the hit effect, even when the checks below
            // apply no damage.
            Game.SHOWHIT = true;
            Game.SHOWHITLOC = Position;

            if (!_thrown && !_getUpTimer.Running)
            {

                // A geom tagged lethal sets health to 0 and sets the knock velocity to 10000; the
                // null check lets untagged geoms reach the category tests.
                if (g2.Tag != null && g2.Tag.Equals("lethal"))
                {
                    _health = 0;
                    AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0f));
                    _knockAwayVeloc = 10000;

                    // Shared with the Cat4 branch: a hitter moving right into an unflipped enemy,
                    // or not moving right into a flipped one, zeroes the knock velocity. Otherwise
                    // flipKnock is true only for an unflipped enemy.
                    if (g2.Body.LinearVelocity.X > 0)
                    {
                        if (_flipSprite)
                            _flipKnock = false;
                        else
                        {
                            _flipKnock = false;
                            _knockAwayVeloc = 0;
                        }
                    }
                    else
                        if (_flipSprite)
                        {
                            _knockAwayVeloc = 0;
                            _flipKnock = false;
                        }
                        else
                            _flipKnock = true;
                    _knockAway();

                    return true;
                }
                else if (g2.CollisionCategories == CollisionCategory.Cat15 || g2.CollisionCategories == CollisionCategory.Cat19 || g2.CollisionCategories == CollisionCategory.Cat22)
                {
                    // Lightning and LightningBall geoms use Cat22 and land here: one health point
                    // is lost, the Tag "True" picks the knock side, and _knockAwayVeloc keeps the
                    // value an earlier hit left.
                    AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0f));
                    if (!_thrown)
                    {
                        if (g2.Tag.Equals("True"))
                            _flipKnock = true;
                        else
                            _flipKnock = false;
                    }
                    _health--;
                    _knockAway();
                    _meleeBody.Enabled = false;
                }
                else if (g2.CollisionCategories == CollisionCategory.Cat4)
                {
                    if (!_thrown)
                    {
                        _health--;
                        AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0f));
                        // A fast Cat4 hit costs one health point and knocks at half the lethal
                        // velocity, with the same direction rule.
                        _knockAwayVeloc = 5000;

                        if (g2.Body.LinearVelocity.X > 0)
                        {
                            if (_flipSprite)
                                _flipKnock = false;
                            else
                            {
                                _flipKnock = false;
                                _knockAwayVeloc = 0;
                            }
                        }
                        else
                            if (_flipSprite)
                            {
                                _knockAwayVeloc = 0;
                                _flipKnock = false;
                            }
                            else
                                _flipKnock = true;
                        _knockAway();
                    }
                    _meleeBody.Enabled = false;
                }

            }

            // Every path returns true, so this handler never cancels the contact.
            return true;
        }

        /// <summary>
        /// Moves the body and shadow, clears Reuse, re-enables both bodies and hit-geom collisions
        /// and stops leftover motion; health is not reset here.
        /// </summary>
        public virtual void Recreate(Vector2 position, Rectangle patrol, Rectangle zone, String name)
        {
            _personBody.Position = position;
            Name = name;
            DropShadow.Position = position;
            Reuse = false;

            _personBody.Enabled = true;
            _personHitBody.Enabled = true;
            _personHitGeom.CollisionEnabled = true;
            _personBody.LinearVelocity = Vector2.Zero;
        }

        public override void Reset()
        {
            base.Reset();
            // One health point, so any single damaging hit brings the enemy to 0.
            _health = 1;
        }
    }
}
