/*
 * A Player variant that adds a downward aerial kick and its own charged shuriken throw. _airAttack
 * starts the kick: it spends 50 special energy, starts a 500 timer and pushes the body down with
 * an impulse. While that timer runs, Update keeps the melee body centred above the player and
 * _setAnimation shows the kick frames. The kick ends when the player body touches anything, where
 * OnCollision stops the timer and clears vertical speed, or when the melee body hits something,
 * where MeleeCollision knocks the player back and up. _doneKick stays set until the next body
 * collision, so only one kick can start between collisions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics.Collisions;
using Kapow;
using Kapow.Kapow2D;

namespace Soldier
{
    class VikingPlayer : Player
    {
        private Animation _kickAnim;
        /// <summary>
        /// Runs for 500 from the kick's start; Update, _setAnimation, OnCollision and
        /// MeleeCollision each test its Running state to tell whether a kick is in progress.
        /// </summary>
        private Timer _kickAttackTimer;
        private bool _doneKick; // so that you can only use the move once per jump
        

        /// <summary>
        /// The texture is registered as "viking_player" before InitAnimations looks it up by that
        /// name, so these two calls must stay in this order.
        /// </summary>
        public VikingPlayer( PhysicsManager _phys )
            : base( _phys )
        {
            _kickAttackTimer = _timerManager.AddTimer( "", 500, false );

            AssetManager.Instance.AddTexture( "Content/Art/People/viking_player", "viking_player" );
            InitAnimations( "viking_player" );
        }

        // when something collides with a player
        protected override bool OnCollision( Geom g1, Geom g2, FarseerGames.FarseerPhysics.Collisions.ContactList contactList )
        {
            // Any body collision re-arms the kick. Landing while moving down faster than 800 plays
            // the fall sound and knocks the player away, except during a kick, so a kick from
            // height avoids it.
            _doneKick = false;
            if( _personBody.LinearVelocity.Y > 800 && !_kickAttackTimer.Running )
            {
                AudioManager.Instance.PlaySound( "PeopleSounds", "Fall Damage", new Vector3( _personBody.Position.X, _personBody.Position.Y, 0 ) );
                _knockAway();
            }

            // A kick in progress ends on contact: its timer stops, vertical speed is set to zero,
            // and the melee body is turned off.
            if( _kickAttackTimer.Running )
            {
                _kickAttackTimer.Stop();
                _personBody.LinearVelocity = new Vector2( _personBody.LinearVelocity.X, 0 );
                _meleeBody.Enabled = false;
            }
            if( _kickAttackTimer.Running )
            {
                _kickAttackTimer.Reset();
            }

            return base.OnCollision( g1, g2, contactList );
        }

        protected override void InitAnimations( string _filename )
        {
            base.InitAnimations( _filename);
            // Replaces the base charge sword animation with five cells on the row at y 1375. The
            // kick strip is four cells at y 875, played once at speed 100.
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

            _kickAnim = new Animation();
            _kickAnim.TheTexture = AssetManager.Instance.GetTexture( _filename );
            _kickAnim.addFrame( new Rectangle( 900, 875, 150, 125 ) );
            _kickAnim.addFrame( new Rectangle( 1050, 875, 150, 125 ) );
            _kickAnim.addFrame( new Rectangle( 1200, 875, 150, 125 ) );
            _kickAnim.addFrame( new Rectangle( 1350, 875, 150, 125 ) );
            _kickAnim.Speed = 100;
            _kickAnim.Loop = false;
            _kickAnim.Center();
        }

        protected override void _setAnimation( float gameTime )
        {
            base._setAnimation( gameTime );

            // Kick frames override the base choice only while the kick timer runs and the player
            // is not hanging; the flip is then applied to whichever animation is current.
            if( _kickAttackTimer.Running && !Hanging)
                _currentAnimation = _kickAnim;

            _currentAnimation.FlipHorizontal = _flipSprite;
        }

        protected override void _airAttack( ProjectilesManager _projectileManager )
        {
            base._airAttack( _projectileManager );
            if( MyHoldable == null || !MyHoldable.InHand )
            {
                // Beyond having nothing in hand, every test here must pass: airborne, no jump,
                // climb or hang-drop timer running, not hanging, no kick running or already used
                // since the last body collision, vertical speed strictly between -500 and 500,
                // Melee pressed, special energy over 50, not thrown and not blocking. For example,
                // energy 50 fails, while 51 passes and leaves 1.
                if( !_onGround && 
                    !_jumpTimer.Running && 
                    !_climbUpTimer.Running && 
                    !_hangDropTimer.Running &&
                    !Hanging && 
                    !_kickAttackTimer.Running && 
                    !_doneKick && 
                    _personBody.LinearVelocity.Y > -500 && 
                    _personBody.LinearVelocity.Y < 500 && 
                    InputManager.Instance.CheckButtonState( "Melee", Game.PINDEX ) == eKeyState.Pressed && 
                    _specialEnergy > 50 && 
                    !_thrown &&
                    !_blocking)
                {
                    _doneKick = true;
                    _meleeBlocked = false;
                    _kickAnim.CurrentFrame = 0;
                    _kickAttackTimer.Start();
                    _personBody.IgnoreGravity = false;
                    // Both branches push straight down by 7000, whatever the facing.
                    if( !_flipSprite )
                        _personBody.ApplyImpulse( new Vector2( 0, 7000 ) );
                    else
                        _personBody.ApplyImpulse( new Vector2( 0, 7000 ) );
                    _specialEnergy -= 50;
                    Game.checkVikingAerial = true;
                }
            }
        }

        public override void Update( float gameTime, ProjectilesManager _projectileManager )
        {
            base.Update( gameTime, _projectileManager );
            // While kicking and not blocked, the melee body is turned on and placed 15 above the
            // body's centre. Otherwise it sits 40 to the facing side. Update never turns it off;
            // OnCollision does that when a kick ends.
            if( _kickAttackTimer.Running && !_meleeBlocked )
            {
                _meleeBody.Enabled = true;
                _meleeBody.Position = new Vector2( _personBody.Position.X, _personBody.Position.Y - 15);
            }
            else
            {
                if( _flipSprite )
                    _meleeBody.Position = new Vector2( _personBody.Position.X - 40, _personBody.Position.Y - 15 );
                else
                    _meleeBody.Position = new Vector2( _personBody.Position.X + 40, _personBody.Position.Y - 15 );
            }
        }

        /// <summary>
        /// A melee hit during a charge or a kick clears both flags, starts the idle timer, and
        /// pushes the player 15000 against the facing direction and 7500 up before the base
        /// handling runs.
        /// </summary>
        protected override bool MeleeCollision( Geom g1, Geom g2, ContactList contactList )
        {
            if( _doneCharge || _kickAttackTimer.Running )
            {
                _doneKick = false;
                _doneCharge = false;
                _idleTimer.Start();
                if( _flipSprite )
                    _personBody.ApplyImpulse( new Vector2( 15000, -7500 ) );
                else
                    _personBody.ApplyImpulse( new Vector2( -15000, -7500 ) );
            }

            return base.MeleeCollision( g1, g2, contactList );
        }

        /// <summary>
        /// Plays the throw sound, restarts the throw animation and projectile timer, then spawns
        /// one shuriken 20 below the player's position, 32 to the left or 22 to the right. Its
        /// velocity is 750 in X in both branches, with facing passed separately, and Next(40) - 35
        /// in Y, which spans -35 to 4 for draws of 0 to 39.
        /// </summary>
        protected override void _throwChargedStar( ProjectilesManager _projectileManager )
        {
            AudioManager.Instance.PlaySound( "WeaponSounds", "throw_noise", new Vector3( _personBody.Position.X, _personBody.Position.Y, 0 ) );
            _throwAnim.CurrentFrame = 0;
            _projectileTimer.Reset();
            _projectileTimer.Start();
            if( _flipSprite )
            {
                _projectileManager.AddShuriken( new Vector2( Position.X - 32, Position.Y + 20 ), _flipSprite, new Vector2( 750, _ranGen.Next( 40 ) - 35 ), false );
            }
            else
            {
                _projectileManager.AddShuriken( new Vector2( Position.X + 22, Position.Y + 20 ), _flipSprite, new Vector2( 750, _ranGen.Next( 40 ) - 35 ), false );
            }
        }
    }
}
