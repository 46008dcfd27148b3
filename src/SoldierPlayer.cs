using System.Linq;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier
{
    class SoldierPlayer : Player
    {
        // used to add arrows up buring the times of the arrow strife
        Timer _fireArrow;
        bool _doneAerial;
        Animation _aerialAnim;
        Timer _aerialAttackTimer;
        // fire arial arrows (adder bow)
        public SoldierPlayer(PhysicsManager _phys)
            :
            base(_phys)
        {
            AssetManager.Instance.AddTexture("Content/Art/People/soldier_player", "soldier_player");
            InitAnimations("soldier_player");

            // very small. used as a cooldown of hitting space
            _fireArrow = _timerManager.AddTimer("", 360);
            _aerialAttackTimer = _timerManager.AddTimer("", 450);
        }
        // animation initialization
        protected override void InitAnimations(string _filename)
        {
            base.InitAnimations(_filename);
            _throwAnim.addFrame(new Rectangle(1050, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(1200, 375, 150, 125));
            _throwAnim.addFrame(new Rectangle(1350, 375, 150, 125));
            _throwAnim.Speed = 500;

            // sword charging
            _chargeSwordAnim = new Animation();
            _chargeSwordAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _chargeSwordAnim.addFrame(new Rectangle(450, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(600, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(750, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(900, 1375, 150, 125));
            _chargeSwordAnim.addFrame(new Rectangle(1050, 1375, 150, 125));
            _chargeSwordAnim.Speed = 300;
            _chargeSwordAnim.Loop = false;
            _chargeSwordAnim.Center();

            // ARIEL!
            _aerialAnim = new Animation();
            _aerialAnim.TheTexture = AssetManager.Instance.GetTexture(_filename);
            _aerialAnim.addFrame(new Rectangle(600, 875, 150, 125));
            _aerialAnim.addFrame(new Rectangle(750, 875, 150, 125));
            _aerialAnim.addFrame(new Rectangle(900, 875, 150, 125));
            _aerialAnim.addFrame(new Rectangle(1050, 875, 150, 125));
            _aerialAnim.addFrame(new Rectangle(1200, 875, 150, 125));
            _aerialAnim.addFrame(new Rectangle(1350, 875, 150, 125));
            _aerialAnim.Speed = 600;
            _aerialAnim.Loop = false;
            _aerialAnim.Center();
        }
        // animation setter
        protected override void _setAnimation(float gameTime)
        {
            base._setAnimation(gameTime);
            // used for arials on the fly;
            if (_aerialAttackTimer.Running && !Hanging)
            {
                _currentAnimation = _aerialAnim;
            }
            // Flip is applied after the override, so the aerial animation faces the right way too.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }
        // on collision method: used for stumbling when hitting by a HUGE impact
        protected override bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // larger height, more damage
            if (_personBody.LinearVelocity.Y > 800)
            {
                AudioManager.Instance.PlaySound("PeopleSounds", "Fall Damage", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
                _knockAway();
        }

            return base.OnCollision(g1, g2, contactList);
        }
        // update override; dictates adding and shooting soldier's arrows
        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            // The melee body is switched off before the base update every frame. Any melee hit has
            // to be enabled again later in the same update.
            _meleeBody.Enabled = false;
            base.Update(gameTime, _projectileManager);

            // add soldier arrows
            if (_fireArrow.Expired)
            {
                // Reset at once so the next arrow waits a full RunTime: 360 ms for a held volley,
                // 150 ms during an aerial barrage.
                _fireArrow.Reset();

                // down arrows in arial mode
                if (_aerialAttackTimer.Running)
                {
                    // left
                    if (_flipSprite)
                    {
                        // Aerial arrows spawn below the body (Y + 43) and get a positive Y
                        // component, so they fly down and forward instead of up like the normal
                        // volley.
                        _projectileManager.AddDownwardArrow(new Vector2(Position.X - 40, Position.Y+43), _flipSprite, new Vector2(0 - (20000 * 15), 10000 * 15));
                    }
                    // right
                    else
                    {
                        _projectileManager.AddDownwardArrow(new Vector2(Position.X + 42, Position.Y+43), _flipSprite, new Vector2((20000 * 15), 10000 * 15));
                    }
                }
                // normal arrows have different positions. we're hardcoding positions. Call us out! we dare you!
                else
                {
                    // left
                

                    if (_flipSprite)
                    {
                        // Left-facing normal arrow: both force components are negative, so it
                        // flies up and to the left. The offset (-12, +10) is not a mirror of the
                        // right-hand (+42, 0) spawn point.
                        _projectileManager.AddFriendlyArrow(new Vector2(Position.X - 12, Position.Y + 10), _flipSprite, new Vector2(0 - (20000 * 15), 0 - (10000 * 15)));
                    }
                    // right
                    else
                    {
                        _projectileManager.AddFriendlyArrow(new Vector2(Position.X + 42, Position.Y), _flipSprite, new Vector2((20000 * 15), 0 - (10000 * 15)));
                    }
                }
            }
            if (_aerialAttackTimer.Running)
            {
                // Gravity is switched off only while the aerial timer runs. This method never
                // turns it back on, so restoring it is left to other code.
                _personBody.IgnoreGravity = true; // keep velocity the same when ariel attack
            }
            else
            {
                // _doneAerial stays true for the whole barrage and clears only once the timer
                // stops, so one jump gives at most one aerial attack.
                _doneAerial = false;     // allow another arial attack
            }
           
        }
        
        #region overridden methods...

        // from buttons.cs
        protected override void _move(float gameTime)
        {
            // Walking input is ignored during the barrage, so the soldier hovers where the attack
            // started.
            if (!_aerialAttackTimer.Running)
            {
                base._move(gameTime);       // can't update walking action if ariel attack....DUH!!
            }
        }

        // SOLDIER POWER SPAMMER === hold space to fire storms of arrows
        protected override void _throwChargedStar(ProjectilesManager _projectileManager)
        {
            // Sets the held-volley cadence. _airAttack lowers it to 150 after calling in here.
            _fireArrow.RunTime = 360;

            _throwAnim.CurrentFrame = 0;
            _projectileTimer.Reset();
            _projectileTimer.Start();
            _fireArrow.Start();         // starts up the arrow-shooter-of-doom

        }
        // ARIEL ATTACK == AN ARROW PER FRAME
        protected override void _airAttack(ProjectilesManager _projectileManager)
        {
            base._airAttack(_projectileManager);
            if (MyHoldable == null || !MyHoldable.InHand)
            {
                // All of these must hold: airborne, not jumping, climbing or hanging, no barrage
                // running or already used, vertical speed between -500 and 500, melee just
                // pressed, more than 50 energy, not thrown, not blocking.
                if (!_onGround && !_jumpTimer.Running && !_climbUpTimer.Running && !_hangDropTimer.Running && !this.Hanging && !_aerialAttackTimer.Running && !_doneAerial
                 && _personBody.LinearVelocity.Y > -500 && _personBody.LinearVelocity.Y < 500 && InputManager.Instance.CheckButtonState("Melee", Game.PINDEX) == eKeyState.Pressed && _specialEnergy > 50 && !_thrown
                 && _blocking == false)
                {
                    _doneAerial = true;
                    _meleeBlocked = false;

                    _aerialAnim.CurrentFrame = 0;
                    _aerialAttackTimer.Start();
                    // Velocity is zeroed with gravity off, so the soldier hangs in place while
                    // firing.
                    _personBody.LinearVelocity = Vector2.Zero;

                    // Energy over 50 is required but none is spent.
                    _specialEnergy -= 0; // lose none for this power, it's amazing
                    _throwChargedStar(_projectileManager);
                    // Faster cadence for the barrage, set after _throwChargedStar, which sets the
                    // held-volley 360.
                    _fireArrow.RunTime = 150;
                    Game.checkSoldierAerial = true;
                }
            }
        }

        #endregion

    }
}
