/*
 * A player variant that adds a diving aerial kick on top of Player. _airAttack launches the kick
 * and spends 50 special energy, Update keeps the melee body on while the 500 ms kick timer runs,
 * and a collision in OnCollision ends the kick and allows another. MeleeCollision bounces the
 * ninja back when a kick or charge connects, and _setAnimation shows the kick animation while the
 * kick lasts.
 */
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Soldier
{
    class NinjaPlayer : Player
    {
        private Animation _kickAnim;
        private Timer _kickAttackTimer;
        /// <summary>
        /// Allows one kick per airborne stretch; any collision or a landed hit clears it.
        /// </summary>
        bool _doneKick;

        public NinjaPlayer(PhysicsManager _phys)
            : base(_phys)
        {
            _kickAttackTimer = _timerManager.AddTimer("", 500f, false);
            AssetManager.Instance.AddTexture("Content/Art/People/ninja_player", "ninja_player");
            InitAnimations("ninja_player");
        }

        #region Collision

        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Any contact, such as landing, rearms the kick.
            _doneKick = false;
            // Falling faster than 800 without a kick brings fall damage and a knock-back; a kick
            // dive is exempt even though it drives the body downward.
            if (_personBody.LinearVelocity.Y > 800 && !_kickAttackTimer.Running)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _knockAway();
            }
            // A running kick ends on contact: the timer stops, vertical speed is zeroed so the
            // dive does not carry through, and the melee body is switched off.
            if (_kickAttackTimer.Running)
            {
                _kickAttackTimer.Stop();
                _personBody.LinearVelocity = new Vector2(_personBody.LinearVelocity.X, 0);
                _meleeBody.Enabled = false;
            }
            if (_kickAttackTimer.Running)
            {
                _kickAttackTimer.Reset();
            }
            return base.OnCollision(g1, g2, contactList);
        }

        #endregion

        #region Animation

        protected override void InitAnimations(string _filename)
        {
            // Built before base.InitAnimations; its four frames come from row y 875 of the ninja
            // sheet.
            _kickAnim = new Animation();
            _kickAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _kickAnim.addFrame(new Rectangle(900, 875, 150, 125));
            _kickAnim.addFrame(new Rectangle(1050, 875, 150, 125));
            _kickAnim.addFrame(new Rectangle(1200, 875, 150, 125));
            _kickAnim.addFrame(new Rectangle(1350, 875, 150, 125));
            _kickAnim.Speed = 500;
            _kickAnim.Loop = false;
            _kickAnim.Center();


            base.InitAnimations(_filename);
        }


        protected override void _setAnimation(float gameTime)
        {
            base._setAnimation(gameTime);


            // The kick overrides whatever base chose, except while hanging; the flip is set again
            // so the override faces the current way.
            if (_kickAttackTimer.Running && !Hanging)
            {
                _currentAnimation = _kickAnim;
            }

            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        #endregion

        #region Lethal Force on Idle
        protected override void _airAttack(ProjectilesManager _projectileManager)
        {
            base._airAttack(_projectileManager);
            // Kicks only with empty hands: no holdable, or one not held.
            if (MyHoldable == null || (MyHoldable != null && !MyHoldable.InHand))
            {
                // Requires being airborne and clear of jump, climb, hang-drop, hanging and thrown
                // states, vertical speed under 500 either way, more than 50 energy, no block and a
                // Melee press; _doneKick limits it to one kick until the next collision.
                if (!_onGround && !_jumpTimer.Running && !_climbUpTimer.Running && !_hangDropTimer.Running && !Hanging && !_kickAttackTimer.Running && !_doneKick && _personBody.LinearVelocity.Y > -500 && _personBody.LinearVelocity.Y < 500 && InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Pressed && _specialEnergy > 50 && !_thrown && !_blocking)
                {
                    _doneKick = true;
                    _meleeBlocked = false;
                    _kickAnim.CurrentFrame = 0;
                    _kickAttackTimer.Start();
                    _personBody.IgnoreGravity = false;
                    if (!_flipSprite)
                    {
                        // Positive y points down, so the impulse drives the ninja forward in its
                        // facing direction and downward.
                        _personBody.ApplyImpulse(new Vector2(6000, 7000));
                    }
                    else
                    {
                        _personBody.ApplyImpulse(new Vector2(-6000, 7000));
                    }
                    _specialEnergy -= 50f;
                    Game.checkNinjaAerial = true;
                }
            }
        }
        #endregion

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);

            // The melee body is switched on again on each update of the kick unless the kick was
            // blocked.
            if (_kickAttackTimer.Running)
            {
                if (!_meleeBlocked)
                {
                    _meleeBody.Enabled = true;

                }
            }
        }

        protected override bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // On a landed kick or charge, the ninja rebounds up and away from its facing, starts
            // the idle timer and may kick again.
            if (_doneCharge || _kickAttackTimer.Running)
            {
                _doneKick = false;
                _doneCharge = false;
                _idleTimer.Start();
                if (_flipSprite)
                {
                    _personBody.ApplyImpulse(new Vector2(15000, -7500));
                }
                else
                {
                    _personBody.ApplyImpulse(new Vector2(-15000, -7500));
                }
            }
            return base.MeleeCollision(g1, g2, contactList);
        }
    }
}
