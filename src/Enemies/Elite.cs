/*
 * Drives a melee enemy that stays inside a zone rectangle, chases the player, slashes at close
 * range, and teleports by vanishing and reappearing. Alert sets Active only while the player is
 * inside the zone; otherwise it starts a vanish. _move runs the chase and _attack runs the
 * warning-then-slash sequence, and neither acts while the enemy is hidden or mid-transition.
 * Update runs after the base update and reads the _doVanish request raised by hard landings, hits
 * and the reappear timer. It passes that request to _vanishOrAppear once the enemy is grounded and
 * not thrown. _vanished and _vanishAppearTimer together decide the animation, the hit collisions
 * and whether Draw renders anything.
 */
using System;
using Kapow;
using Kapow.Kapow2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier.Enemies
{
    class Elite : GenericEnemy
    {
        /// <summary>
        /// Played while _vanishAppearTimer runs: the vanish frames when going hidden, the appear
        /// frames when coming back.
        /// </summary>
        private Animation _vanishAnim;
        private Animation _appearAnim;

        /// <summary>
        /// Covers either transition. While it runs, movement and attacks are blocked and further
        /// toggles are dropped.
        /// </summary>
        private Timer _vanishAppearTimer;
        /// <summary>
        /// Delay before a hidden enemy is brought back beside the player. Update checks its expiry.
        /// </summary>
        private Timer _appearAgain;
        /// <summary>
        /// Started after each slash. While it runs, the whole attack block in _attack is skipped.
        /// </summary>
        private Timer _meleeCoolOff;

        /// <summary>
        /// True from the start of a vanish until the start of the next appear. It is already true
        /// during the vanish animation and already false during the appear one.
        /// </summary>
        private bool _vanished;
        /// <summary>
        /// Vanish request raised by hard landings, qualifying hits and the reappear timer. Update
        /// consumes it only when the enemy is grounded and not thrown.
        /// </summary>
        private bool _doVanish;
        
        public Elite(Vector2 position, Rectangle patrol, Rectangle zone, string name, Kapow.Kapow2D.PhysicsManager _phys)
            : base(position, name, _phys)
        {
            // Registers the sheet under the key that InitAnimations reads it back by.
            AssetManager.Instance.AddTexture("Content/Art/People/elite_sheet", "elite_sheet");
           
            InitAnimations("elite_sheet");

            _personBody.Position = position;

            // Reassigned to the same value on every chase frame in _move.
            _maxMoveSpeed = 700;
            // The zone limits where the player can alert this enemy and where it walks. Leaving it
            // while grounded forces a teleport in Update.
            _bounds = zone;

            _vanishAppearTimer = _timerManager.AddTimer("van app", 500, false);
            // Its run time is set again in _vanishOrAppear each time the enemy vanishes, so this first
            // random value only matters until then.
            _appearAgain = _timerManager.AddTimer("reapp", _ranGen.Next(3000) + 500, false);
            _meleeCoolOff = _timerManager.AddTimer("cooloff", 500, false);

            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat4 | CollisionCategory.Cat5 | CollisionCategory.Cat15;

            _meleeBlocked = false;

            // Reset restores this same value.
            _health = 3;
        }

        public override void Alert()
        {
            if (_alertCooldown.Expired)
            {
                Active = false;
            }

            // Recomputed on every call. The player must be inside the zone horizontally and
            // between its top and 100 units short of its bottom, and InCombatArea must hold. With
            // Top 250 and Bottom 550, a player Y from 251 to 449 qualifies.
            if (PlayerPosition.Y > _bounds.Top && PlayerPosition.Y < _bounds.Bottom - 100 && InCombatArea() && _health > 0
                && PlayerPosition.X > _bounds.Left && PlayerPosition.X < _bounds.Right)
            {
                Active = true;
                _alertCooldown.Start();
            }
            else
            {
                // Losing the player hides a visible living enemy. An enemy that is already hidden
                // is left as it is.
                if (!_vanished && _health > 0)
                {
                    _vanishOrAppear();
                }

                Active = false;
            }

        }

        protected override void _move(float gameTime)
        {
            // Chasing needs all of these: the enemy is visible, free of other actions and alive;
            // the player is alive; the player's Y is from 150 less to 50 more than the enemy's;
            // and the player is within 1225 units horizontally, since the 25 added on the player's
            // side widens the 1200 reach.
            if (Active && !_vanishAppearTimer.Running && !_vanished && !_stunned && !_meleeTimer.Running && !_projectileTimer.Running 
                && !_thrown && !_getUpTimer.Running && !_attackWarningTimer.Running
                && _health > 0 && !PlayerDead && PlayerPosition.Y > Position.Y - 150 && PlayerPosition.Y < Position.Y + 50
                && PlayerPosition.X + 25 > Position.X - 1200 && PlayerPosition.X - 25 < Position.X + 1200)
            {
                _maxMoveSpeed = 700;

                // Faces the player. An equal X keeps the previous facing.
                if (PlayerPosition.X < Position.X)
                {
                    _flipSprite = true;
                }
                else if (PlayerPosition.X > Position.X)
                {
                    _flipSprite = false;
                }

                // Next(100) > 80 passes for 19 of the 100 values. So while the player attacks
                // within 300 units, a sidestep starts on about 19 percent of calls, at most once
                // per _waitTimerCooldown period.
                if (_ranGen.Next(100) > 80 && PlayerAttacking && _waitTimerCooldown.Expired)
                {
                    if ((Position.X > PlayerPosition.X && Position.X < PlayerPosition.X + 300) ||
                        (Position.X < PlayerPosition.X && Position.X > PlayerPosition.X - 300))
                    {
                        // The wait timer makes the branch below back away for its run time, which
                        // GenericEnemy sets to 300. The cooldown blocks another sidestep for its
                        // run time, set to 1000.
                        _waitTimerCooldown.Reset();
                        _waitTimerCooldown.Start();

                        _waitTimer.Start();

                        // A jump needs the player level and within 200 units on either side, the
                        // enemy on the ground and no jump already running.
                        if (playerNearY() && (Position.X > PlayerPosition.X && Position.X < PlayerPosition.X + 200 ||
                            Position.X < PlayerPosition.X && Position.X > PlayerPosition.X - 200) && !_jumpTimer.Running && _onGround)
                        {
                            _jumpTimer.Start();
                        }
                    }
                }

                // Normal chase: approach until within 50 units, then stop. With the player 120
                // units to the left the enemy moves left; at 40 units it stops.
                if (!_waitTimer.Running)
                {
                    if (PlayerPosition.X < Position.X - 50)
                    {
                        _moveLeft(gameTime);
                    }
                    else if (PlayerPosition.X > Position.X + 50)
                    {
                        _moveRight(gameTime);
                    }
                    else
                    {
                        _moveStop(gameTime);
                    }
                }
                else
                {
                    // While waiting, the enemy backs away from a player more than 100 units off.
                    // Within 100 units no move call is made.
                    if (PlayerPosition.X < Position.X - 100)
                    {
                        _moveRight(gameTime);
                    }
                    else if (PlayerPosition.X > Position.X + 100)
                    {
                        _moveLeft(gameTime);
                    }
                }
            }

            // Unless thrown, the body is halted within 20 units of either zone edge. A thrown body
            // can still be carried past an edge, which Update then answers with a teleport once it
            // is grounded.
            if (!_thrown)
            {
                if (_personBody.Position.X < _bounds.Left + 20)
                {
                    _forceStop();
                }

                if (_personBody.Position.X > _bounds.Right - 20)
                {
                    _forceStop();
                }
            }

            // The base movement runs in every case, including when the chase is skipped.
            base._move(gameTime);
        }

        /// <summary>
        /// Replaces GenericEnemy.OnCollision without calling it, so the fall-death checks there do
        /// not apply: a contact faster than 750 in Y queues a vanish instead. Any contact marks the
        /// enemy grounded and sets the higher drag.
        /// </summary>
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            _onGround = true;

            _personBody.LinearDragCoefficient = 50;

            if (_personBody.LinearVelocity.Y > 750)
            {
                _doVanish = true;
            }

            // The first contact after the throw timer has stopped ends the throw and starts the
            // get-up animation from its first frame.
            if (_thrown && !_thrownTimer.Running)
            {
                _thrown = false;
                _getUpTimer.Reset();
                _getUpTimer.Start();
                _getUpAnim.CurrentFrame = 0;
            }

            return true;
        }

        protected override void _attack(float gameTime, ProjectilesManager _projectileManager)
        {
            // A slash needs the enemy visible and free of other actions, the player alive and
            // within 50 units in Y, and the post-slash cool-off not running.
            if (!_vanishAppearTimer.Running && !_vanished && !_stunned && !PlayerDead && !_getUpTimer.Running && !_thrown 
                && !_meleeTimer.Running && PlayerPosition.Y > Position.Y - 50 && PlayerPosition.Y < Position.Y + 50 && !_meleeCoolOff.Running)
            {

                // Range is 10 to 80 units on either side, ends excluded. A player 60 units to the
                // left qualifies; one 5 or 90 units away does not.
                if ((PlayerPosition.X < Position.X - 10 && PlayerPosition.X > Position.X - 80) || (PlayerPosition.X > Position.X + 10 && PlayerPosition.X < Position.X + 80))
                {
                    if (_onGround)
                    {
                        // Only a standing enemy slashes.
                        if (_personBody.LinearVelocity.X < 1 && _personBody.LinearVelocity.X > -1)
                        {
                            if (!_meleeTimer.Running)
                            {
                                if (PlayerPosition.X < Position.X)
                                {
                                    _flipSprite = true;
                                }
                                else if (PlayerPosition.X > Position.X)
                                {
                                    _flipSprite = false;
                                }

                                // The !Expired test keeps a finished warning from being restarted
                                // before the block below turns it into a slash. _forceStop holds
                                // the enemy still for the warning, whose run time GenericEnemy
                                // sets to 200.
                                if (!_attackWarningTimer.Running && !_meleeTimer.Running && !_attackWarningTimer.Expired)
                                {
                                    _forceStop();
                                    _attackWarningTimer.Start();
                                }
                            }
                        }
                    }
                }
                
                // Checked even after the player leaves slash range, as long as the outer
                // conditions hold, so an expired warning always becomes a slash. Resetting the
                // warning here lets the next one start once the cool-off ends.
                if (_attackWarningTimer.Expired)
                {
                    _melee();
                    _meleeCoolOff.Start();
                    _attackWarningTimer.Reset();
                }
            }

            base._attack(gameTime, _projectileManager);
        }

        /// <summary>
        /// Every frame is a 150 by 125 cell of one sheet, and each animation reads one row keyed by
        /// Y: 0 run, 125 jump, 250 idle, 375 slash, 500 death, 625 get-up, 750 vanish, 875 appear.
        /// Some animations reuse rows: the warning is the first slash frame, the fall is the first
        /// jump frame, and the throw plays the first five death frames.
        /// </summary>
        protected override void InitAnimations(string _filename)
        {
            _runAnim = new Animation();
            _runAnim.Speed = 800;
            _runAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Center();

            _attackWarningMelee = new Animation();
            _attackWarningMelee.Loop = false;
            _attackWarningMelee.Speed = 400;
            _attackWarningMelee.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _attackWarningMelee.addFrame(new Rectangle(0, 375, 150, 125));
            _attackWarningMelee.Center();

            _swordSlashAnim = new Animation();
            _swordSlashAnim.Loop = false;
            _swordSlashAnim.Speed = 400;
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _swordSlashAnim.addFrame(new Rectangle(0, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(900, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1200, 375, 150, 125));
            _swordSlashAnim.Center();

            _deathAnim = new Animation();
            _deathAnim.Loop = false;
            _deathAnim.Speed = 1000;
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _deathAnim.addFrame(new Rectangle(0, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 500, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 500, 150, 125));
            _deathAnim.Center();

            _jumpAnim = new Animation();
            _jumpAnim.Loop = false;
            _jumpAnim.Speed = 2000;
            _jumpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _jumpAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _jumpAnim.addFrame(new Rectangle(1200, 125, 150, 125));
            _jumpAnim.Center();

            _getUpAnim = new Animation();
            _getUpAnim.Loop = false;
            _getUpAnim.Speed = 250;
            _getUpAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _getUpAnim.addFrame(new Rectangle(0, 625, 150, 125));
            _getUpAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _getUpAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _getUpAnim.Center();

            _fallAnim = new Animation();
            _fallAnim.Loop = false;
            _fallAnim.Speed = 2000;
            _fallAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _fallAnim.addFrame(new Rectangle(0, 125, 150, 125)); // just use jump anim
            _fallAnim.Center();

            _idleAnim = new Animation();
            _idleAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _idleAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _idleAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _idleAnim.Loop = true;
            _idleAnim.Speed = 1000;
            _idleAnim.Center();

            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _thrownAnim.addFrame(new Rectangle(0, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 500, 150, 125));
            _thrownAnim.addFrame(new Rectangle(600, 500, 150, 125));
            _thrownAnim.Speed = 500;
            _thrownAnim.Loop = false;
            _thrownAnim.Center();

            _vanishAnim = new Animation();
            _vanishAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _vanishAnim.addFrame(new Rectangle(0, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(150, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(300, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(450, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(600, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(750, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(900, 750, 150, 125));
            _vanishAnim.addFrame(new Rectangle(1050, 750, 150, 125));
            _vanishAnim.Speed = 500;
            _vanishAnim.Loop = false;
            _vanishAnim.Center();

            _appearAnim = new Animation();
            _appearAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _appearAnim.addFrame(new Rectangle(0, 875, 150, 125));
            _appearAnim.addFrame(new Rectangle(150, 875, 150, 125));
            _appearAnim.addFrame(new Rectangle(300, 875, 150, 125));
            _appearAnim.addFrame(new Rectangle(450, 875, 150, 125));
            _appearAnim.addFrame(new Rectangle(600, 875, 150, 125));
            _appearAnim.addFrame(new Rectangle(750, 875, 150, 125));
            _appearAnim.Speed = 500;
            _appearAnim.Loop = false;
            _appearAnim.Center();

            // Idle is the starting animation until _setAnimation picks another.
            _currentAnimation = _idleAnim;
        }

        protected override void _setAnimation(float gameTime)
        {
            // Picks by priority, first match wins: transition, slash, thrown, get-up, warning,
            // running, jump, idle. Death overrides all of these afterwards. The GenericEnemy
            // version is not called, so its warning override does not run here.
            if (_vanishAppearTimer.Running)
            {
                // _vanishOrAppear flips _vanished before starting the timer, so true here means
                // the enemy is going hidden.
                if (_vanished)
                {
                    _currentAnimation = _vanishAnim;
                }
                else
                {
                    _currentAnimation = _appearAnim;
                }
            }
            else if (_meleeTimer.Running)
            {
                _currentAnimation = _swordSlashAnim;
            }
            else if (_thrownTimer.Running)
            {
                _currentAnimation = _thrownAnim;
            }
            else if (_getUpTimer.Running)
            {
                _currentAnimation = _getUpAnim;
            }
            else if (_attackWarningTimer.Running)
            {
                _currentAnimation = _attackWarningMelee;
            }
            else if (_personBody.LinearVelocity.X > 1 || _personBody.LinearVelocity.X < -1)
            {
                _currentAnimation = _runAnim;
            }
            else if (_jumpTimer.Running)
            {
                _currentAnimation = _jumpAnim;
            }
            else
            {
                _currentAnimation = _idleAnim;
            }

            if (_health <= 0)
            {
                _currentAnimation = _deathAnim;
            }

            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        private void _vanishOrAppear()
        {
            // A toggle requested during a transition is dropped, not deferred.
            if (!_vanishAppearTimer.Running)
            {
                if (_vanished)
                {
                    // Appear: hit collisions come back and the enemy moves to the player's Y,
                    // keeping its X. The timer and distance paths in Update place X beside the
                    // player before calling.
                    _vanished = false;

                    _vanishAppearTimer.Start();

                    _appearAnim.CurrentFrame = 0;

                    _personHitGeom.CollisionEnabled = true;

                    Position = new Vector2(Position.X, PlayerPosition.Y);

                    _meleeCoolOff.Reset();
                }
                else
                {
                    // Vanish: the reappear delay is redrawn from 500 to 1499, and hit collisions
                    // are switched off so the hidden enemy takes no hits.
                    _appearAgain.RunTime = _ranGen.Next(500, 1500);
                    _appearAgain.Start();

                    _personHitGeom.CollisionEnabled = false;
                    _vanished = true;

                    _vanishAppearTimer.Start();

                    _vanishAnim.CurrentFrame = 0;
                }
            }

        }

        protected override bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Decided before the base handles the hit. A non-Cat9 hit at 2 or 3 health queues a
            // vanish; at 1 health it does not. The base handler runs either way.
            if (g2.CollisionCategories != CollisionCategory.Cat9 && _health > 1)
            {
                _doVanish = true;

                System.Console.WriteLine(g2.CollisionCategories.ToString());
            }

            return base.DamageCollision(g1, g2, contactList);
        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // The base update runs first, so the GenericEnemy timers are advanced before these
            // checks read them.
            base.Update(gameTime, _projectileManager);

            DrawShadow = true;
            // The shadow is hidden only while the enemy is hidden and no transition runs, which is
            // the same case in which Draw renders nothing.
            if (_vanished)
            {
                if (!_vanished || !_vanishAppearTimer.Running)
                {
                    DrawShadow = false;
                }
            }

            if (_health > 0 && Active)
            {
                // The reappear timer ran out. Place the enemy 150 to 250 units to a random side of
                // the player, then request a toggle. Next(100) > 50 holds for 49 of the 100
                // values, so the left side is picked slightly less often. With the player at X
                // 1000, the left range is 750 to 849 and the right range is 1150 to 1249.
                if (_appearAgain.Expired)
                {
                    if (_ranGen.Next(100) > 50)
                    {
                        _personBody.Position = new Vector2(_ranGen.Next((int)PlayerPosition.X - 250, (int)PlayerPosition.X - 150), _personBody.Position.Y);
                    }
                    else
                    {
                        _personBody.Position = new Vector2(_ranGen.Next((int)PlayerPosition.X + 150, (int)PlayerPosition.X + 250), _personBody.Position.Y);
                    }
                    _doVanish = true;

                    _appearAgain.Reset();
                }

                // The request stays set while the enemy is airborne or thrown, and is acted on at
                // the first update that allows it.
                if (_doVanish && _onGround && !_thrown)
                {
                    _doVanish = false;
                    _vanishOrAppear();
                }

                // When it falls more than 700 units behind the player, the enemy is placed 50 to
                // 150 units to a random side. _vanished is set first so _vanishOrAppear takes the appear
                // branch, which also moves it to the player's height.
                if (Position.X < PlayerPosition.X - 700 || Position.X > PlayerPosition.X + 700)
                {
                    if (_ranGen.Next(100) > 50)
                    {
                        _personBody.Position = new Vector2(_ranGen.Next((int)PlayerPosition.X - 150, (int)PlayerPosition.X - 50), _personBody.Position.Y);
                    }
                    else
                    {
                        _personBody.Position = new Vector2(_ranGen.Next((int)PlayerPosition.X + 50, (int)PlayerPosition.X + 150), _personBody.Position.Y);
                    }
                    _vanished = true;
                    _vanishOrAppear();
                }
            }

            if (_health > 0 && _onGround)
            {
                // Outside the zone while grounded, the enemy toggles at once. A visible enemy is
                // hidden; a hidden one is brought back at the player's Y.
                if (Position.X > _bounds.Right || Position.X < _bounds.Left || Position.Y < _bounds.Top || Position.Y > _bounds.Bottom)
                {
                    _doVanish = true;
                    _vanishOrAppear();
                }
            }

            DodgeProjectile();

            

        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            // Renders while visible and during the vanish animation. After that animation ends,
            // nothing is drawn until the appear branch clears _vanished.
            if (!_vanished || (_vanished && _vanishAppearTimer.Running))
            {
                base.Draw(spriteBatch, drawPosition);
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Restores Elite health after the base reset, and comes back visible.
            _health = 3;
            _vanished = false;
            _appearAgain.Reset();
        }
    }
}
