/*
 * Drives a boss enemy as a Farseer physics body with attached sensor and hitbox bodies, and
 * sequences its behaviour with timers. After construction the owner sets PlayerPosition and
 * PlayerAttacking and calls Update and Draw each frame. Update advances every timer and toggles
 * the melee hitbox. While health is above zero it calls _move to place the attached bodies and to
 * chase, wait or jump, and _attack to start warnings that become a slash or a charge when they
 * expire. Physics callbacks feed the same state: ground contact, side blocking, hits that cancel
 * attacks with hurt or thrown phases, and landed attacks that can start a laugh; _setAnimation
 * then picks a pose by fixed priority.
 */
using System;
using Kapow;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;

namespace Soldier.Enemies
{
    /// <summary>
    /// Implements Drawable through the properties in the Drawable Stuff region; Position is read
    /// from the main body and is also the reference point for every range check in _move and
    /// _attack.
    /// </summary>
    class FirstBoss : Drawable
    {
        #region Private Variables

        /// <summary>
        /// One Animation per pose, all cut from the same sprite sheet in _initAnimations;
        /// _currentAnimation always points at one of the others and is reassigned each frame by
        /// _setAnimation.
        /// </summary>
        Animation _currentAnimation, _runAnim, _jumpAnim, _swordSlashAnim, _deathAnim, _hurtAnim, _thrownAnim, _attackWarningAnim,
            _chargeAnim, _chargeWarning, _smokeAttackIntroAnim, _smokeAttackAnim, _smokeAnim, _laughAnim;

        /// <summary>
        /// _personBody is the moving circle that physics acts on; every other body here is
        /// repositioned from it each frame in _move rather than joined to it, so none of them
        /// follow the boss once _move stops being called after health reaches zero.
        /// </summary>
        Body _personBody, _personHitBody, _meleeBody, _smokeBody, _personSideSensorLeftBody, _personSideSensorRightBody;
        /// <summary>
        /// Geoms paired by name with the bodies above; their categories decide which callback
        /// fires: the circle reacts to Cat1, the hit box to Cat4 and Cat15, the melee and smoke
        /// boxes to Cat3, and the side sensors to Cat3, Cat10, Cat12 and Cat13.
        /// </summary>
        Geom _personGeom, _personHitGeom, _meleeGeom, _smokeGeom, _personSideSensorLeftGeom, _personSideSensorRightGeom;

        /// <summary>
        /// These timers form the boss's state machine: a phase is active while its timer is
        /// Running, warnings are acted on when Expired, and the code then calls Reset on them
        /// before they can be started again by the guards in _attack.
        /// </summary>
        Timer _jumpTimer, _meleeTimer, _hurtTimer, _waitTimer, _waitTimerCooldown, _thrownTimer, _attackWarningTimer,
            _chargeTimer, _chargeWarningTimer, _chargeCoolDown, _smokeWarningTimer, _smokeTimer, _smokeCooldown,
            _meleeCooldown, _laughTimer;

        /// <summary>
        /// _flipSprite true means facing left; it also decides which side the melee and smoke boxes
        /// sit on and, through _chargeLeft, which way a charge goes. _flipKnock holds the
        /// knock-back direction chosen in DamageCollision.
        /// </summary>
        bool _onGround, _flipSprite, _hurt, _thrown, _flipKnock, _chargeLeft;

        /// <summary>
        /// Used only for the wait roll in _move.
        /// </summary>
        Random _ranGen;

        /// <summary>
        /// Caps normal running at 500 in either direction; a charge allows twice that.
        /// </summary>
        float _maxMoveSpeed;
        /// <summary>
        /// Starts at 25 and drops by one per damaging hit callback; nothing in this class raises
        /// it.
        /// </summary>
        int _health;

        /// <summary>
        /// Written by the owner before each Update; only its X component is read, for the range
        /// checks in _move and _attack.
        /// </summary>
        public Vector2 PlayerPosition;
        /// <summary>
        /// Set by the owner; while true, _move may roll for a pause or a jump when the player is
        /// near.
        /// </summary>
        public bool PlayerAttacking;
        public bool Dead { get { return _health <= 0; } }
        public bool Enabled;
        #endregion

        #region Protected Members
        /// <summary>
        /// Debug sprites built in the constructor from the circle and collision textures;
        /// SmokeColDisp is drawn over the smoke area while the smoke timer runs.
        /// </summary>
        protected Sprite FeetDisp, SmokeColDisp;

        /// <summary>
        /// Fires while the left sensor touches anything in its CollidesWith set. It blocks further
        /// leftward steering and, when the boss faces left or is being thrown, zeroes horizontal
        /// speed so it does not keep sliding into the obstacle, while vertical speed is kept.
        /// </summary>
        protected virtual bool OnLeftSideCollision(Geom g1, Geom g2, ContactList contactList)
        {
            _canMoveLeft = false;
            if (_flipSprite || _thrown)
                _personBody.LinearVelocity = new Vector2(0, _personBody.LinearVelocity.Y);

            return true;
        }

        /// <summary>
        /// Lifts the block set by OnLeftSideCollision when the left sensor separates from a
        /// contact.
        /// </summary>
        protected virtual void OnLeftSideCollisionEnd(Geom g1, Geom g2)
        {
            _canMoveLeft = true;
        }

        /// <summary>
        /// Mirror of OnLeftSideCollision: blocks rightward steering, and zeroes horizontal speed
        /// when facing right (_flipSprite false) or when thrown.
        /// </summary>
        protected virtual bool OnRightSideCollision(Geom g1, Geom g2, ContactList contactList)
        {
            _canMoveRight = false;            
            if (!_flipSprite || _thrown)
                _personBody.LinearVelocity = new Vector2(0, _personBody.LinearVelocity.Y);

            return true;
        }

        /// <summary>
        /// Lifts the rightward block on separation.
        /// </summary>
        protected virtual void OnRightSideCollisionEnd(Geom g1, Geom g2)
        {
            _canMoveRight = true;
        }
        #endregion

        /// <summary>
        /// Read by _moveLeft and _moveRight only in their walking branch; the charge branch does
        /// not check them.
        /// </summary>
        private bool _canMoveLeft = true;
        private bool _canMoveRight = true;

        /// <summary>
        /// Creates every body and geom in the simulator owned by _phys, so they take part in
        /// collisions as soon as the boss is built; the melee and smoke bodies start disabled and
        /// are only switched on by Update and _move.
        /// </summary>
        public FirstBoss(Vector2 _startPos, PhysicsManager _phys)
        {
            //The bounding boxes on the left and right of the player.
            _personSideSensorLeftBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 10, 50, 0.1f);
            // Each side sensor is a 10 by 50 box with collision response disabled, so it only
            // reports contacts through its callbacks and never pushes anything.
            _personSideSensorLeftGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _personSideSensorLeftBody, 10, 50, 5.0f);
            _personSideSensorLeftGeom.CollisionResponseEnabled = false;
            _personSideSensorLeftGeom.OnCollision += OnLeftSideCollision;
            _personSideSensorLeftGeom.OnSeparation += OnLeftSideCollisionEnd;
            _personSideSensorLeftGeom.CollisionCategories = CollisionCategory.Cat9;
            _personSideSensorLeftGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat10 | CollisionCategory.Cat12 | CollisionCategory.Cat13;

            _personSideSensorRightBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 10, 50, 0.1f);
            _personSideSensorRightGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _personSideSensorRightBody, 10, 50, 5.0f);
            _personSideSensorRightGeom.CollisionResponseEnabled = false;
            _personSideSensorRightGeom.OnCollision += OnRightSideCollision;
            _personSideSensorRightGeom.OnSeparation += OnRightSideCollisionEnd;
            _personSideSensorRightGeom.CollisionCategories = CollisionCategory.Cat9;
            _personSideSensorRightGeom.CollidesWith = CollisionCategory.Cat3 | CollisionCategory.Cat10 | CollisionCategory.Cat12 | CollisionCategory.Cat13;

            //Physics for the protaganist
            _personBody = BodyFactory.Instance.CreateCircleBody(_phys.PhysicsSimulator, 10f, 12.0f);
            // High linear drag bleeds off speed whenever no force is applied; _moveStop only snaps
            // speeds under 20 to zero, so faster motion is left to this drag.
            _personBody.LinearDragCoefficient = 50.0f;
            _personBody.Mass = 10.0f;
            // An infinite moment of inertia keeps the circle from rotating, so the upright sprite
            // and the fixed offsets of the attached boxes stay valid.
            _personBody.MomentOfInertia = float.PositiveInfinity;
            _personGeom = GeomFactory.Instance.CreateCircleGeom(_phys.PhysicsSimulator, _personBody, 10.0f, 12, 16);
            // OnCollision sets _onGround and OnSeparation clears it; because this geom collides
            // only with Cat1, no other object changes the flag.
            _personGeom.OnSeparation += OnSeparation;
            _personGeom.OnCollision += OnCollision;
            _personGeom.CollisionCategories = CollisionCategory.Cat2;
            _personGeom.CollidesWith = CollisionCategory.Cat1;
            _personBody.Position = _startPos;

            //Collision for when enemy gets hit
            _personHitBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 60, 20f);
            // The hit box is static so the simulation never moves it; _move sets its position each
            // frame, 20 units above the body centre.
            _personHitBody.IsStatic = true;
            _personHitGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _personHitBody, 40f, 60.0f);
            _personHitGeom.OnCollision += DamageCollision;
            _personHitGeom.CollisionCategories = CollisionCategory.Cat12;
            _personHitGeom.CollidesWith = CollisionCategory.Cat15 | CollisionCategory.Cat4;

            //Collision for the melee
            _meleeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 40, 40, 0.1f);
            _meleeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _meleeBody, 40, 40.0f);

            // With response disabled the melee box only reports hits through MeleeCollision; the
            // disabled body stays out of collisions until Update opens the melee window.
            _meleeGeom.CollisionResponseEnabled = false;
            _meleeBody.Enabled = false;

            _meleeGeom.OnCollision += MeleeCollision;
            _meleeGeom.CollisionCategories = CollisionCategory.Cat19;
            _meleeGeom.CollidesWith = CollisionCategory.Cat3;

            //Collision for smoke
            _smokeBody = BodyFactory.Instance.CreateRectangleBody(_phys.PhysicsSimulator, 100, 50, 0.1f);
            // The 100 by 50 smoke box shares MeleeCollision and category Cat19 with the melee box,
            // so a smoke hit has the same effects on the boss's state as a sword hit.
            _smokeGeom = GeomFactory.Instance.CreateRectangleGeom(_phys.PhysicsSimulator, _smokeBody, 100, 50);

            _smokeGeom.CollisionResponseEnabled = false;
            _smokeBody.Enabled = false;

            _smokeGeom.OnCollision += MeleeCollision;
            _smokeGeom.CollisionCategories = CollisionCategory.Cat19;
            _smokeGeom.CollidesWith = CollisionCategory.Cat3;

            //Random number generator
            _ranGen = new Random();

            //All the different timers used, initialized in the code so can change values freely as well to give different difficulty levels
            _meleeCooldown = new Timer("");
            // Started together with each slash in _attack, which refuses to set up a new close
            // attack while it runs.
            _meleeCooldown.RunTime = 400;

            _jumpTimer = new Timer("Jump Timer");
            // Length of the upward push in _move; the force formula there expects ElapsedTime to
            // stay within this 200.
            _jumpTimer.RunTime = 200;

            _meleeTimer = new Timer("Melee Timer");
            _meleeTimer.RunTime = 400;

            _hurtTimer = new Timer("Thrown Timer");
            _hurtTimer.RunTime = 500;

            _waitTimer = new Timer("Thrown Timer");
            _waitTimer.RunTime = 300;

            _waitTimerCooldown = new Timer("Thrown Timer");
            _waitTimerCooldown.RunTime = 1000;
            // Started here so the first wait or jump roll in _move can only happen after this
            // cooldown has first expired.
            _waitTimerCooldown.Start();

            _thrownTimer = new Timer("Thrown Timer");
            _thrownTimer.RunTime = 500;

            _attackWarningTimer = new Timer("Thrown Timer");
            _attackWarningTimer.RunTime = 500;

            _chargeTimer = new Timer("Thrown Timer");
            _chargeTimer.RunTime = 500;

            _chargeWarningTimer = new Timer("Thrown Timer");
            _chargeWarningTimer.RunTime = 600;

            _chargeCoolDown = new Timer("Thrown Timer");
            // Started when a charge begins and checked before a new charge warning, so consecutive
            // charges start at least 3600 apart (3000 cooldown plus the 600 warning).
            _chargeCoolDown.RunTime = 3000;

            _smokeTimer = new Timer("Thrown Timer");
            _smokeTimer.RunTime = 250;

            _smokeWarningTimer = new Timer("Thrown Timer");
            _smokeWarningTimer.RunTime = 300;

            _smokeCooldown = new Timer("Thrown Timer");
            _smokeCooldown.RunTime = 3000;

            _laughTimer = new Timer("");
            // While the laugh runs the boss neither chases the player nor sets up a close attack.
            _laughTimer.RunTime = 1000;

            //Setting max speed and health here
            _maxMoveSpeed = 500;
            // With one point lost per damaging callback, 25 such callbacks kill the boss.
            _health = 25;

            // Must run before the first Update or Draw, since it sets _currentAnimation.
            _initAnimations();

            Enabled = false;

            // Registers the textures used by the debug sprites below.
            AssetManager.Instance.AddTexture("Content/Art/Debug/circle", "circle");
            AssetManager.Instance.AddTexture("Content/Art/Debug/collision", "collision");

            FeetDisp = new Sprite("circle", new Rectangle(0, 0, 20, 20));
            FeetDisp.Origin = new Vector2(10, 10);

            // Same 100 by 50 size as the smoke geom, with its origin at the centre so it can be
            // drawn at the smoke body's offset.
            SmokeColDisp = new Sprite("collision", new Rectangle(0, 0, 100, 50));
            SmokeColDisp.Origin = new Vector2(50, 25);
        }

        /// <summary>
        /// Every frame is a 150 by 125 cell of the boss1_small sheet, with rows at multiples of 125
        /// in Y, and every animation uses the cell centre (75, 62.5) as origin so poses swap
        /// without shifting. One-shot poses have Loop turned off, and several are rewound to frame
        /// 0 when their phase starts.
        /// </summary>
        private void _initAnimations()
        {
            AssetManager.Instance.AddTexture("Content/Art/People/boss1_small", "first_boss");

            // Running animation
            _runAnim = new Animation();
            _runAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _runAnim.addFrame(new Rectangle(0, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(150, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(300, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(450, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(600, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(750, 0, 150, 125));
            _runAnim.addFrame(new Rectangle(900, 0, 150, 125));
            _runAnim.Origin = new Vector2(75, 62.5f);
            _runAnim.Speed = 500;

            // Jump animation
            _jumpAnim = new Animation();
            _jumpAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _jumpAnim.addFrame(new Rectangle(300, 0, 150, 125));
            // A single frame that doubles as the idle pose: _setAnimation falls back to it when no
            // phase is active and the body is not running.
            _jumpAnim.Origin = new Vector2(75, 62.5f);
  
            _swordSlashAnim = new Animation();
            _swordSlashAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _swordSlashAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(150, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(300, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(450, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(600, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(750, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(900, 125, 150, 125));
            _swordSlashAnim.addFrame(new Rectangle(1050, 125, 150, 125));
            _swordSlashAnim.Origin = new Vector2(75, 62.5f);
            _swordSlashAnim.Speed = 500;
            _swordSlashAnim.Loop = false;

            _attackWarningAnim = new Animation();
            _attackWarningAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _attackWarningAnim.addFrame(new Rectangle(0, 125, 150, 125));
            _attackWarningAnim.Origin = new Vector2(75, 62.5f);
            _attackWarningAnim.Speed = 500;
            _attackWarningAnim.Loop = false;

            //Death animation
            _deathAnim = new Animation();
            _deathAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _deathAnim.addFrame(new Rectangle(0, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(150, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(300, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(450, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(600, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(750, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(900, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(1050, 1125, 150, 125));
            _deathAnim.addFrame(new Rectangle(1200, 1125, 150, 125));
            _deathAnim.Origin = new Vector2(75, 62.5f);
            _deathAnim.Speed = 500;
            _deathAnim.Loop = false;

            _thrownAnim = new Animation();
            _thrownAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _thrownAnim.addFrame(new Rectangle(0, 1375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(150, 1375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(300, 1375, 150, 125));
            _thrownAnim.addFrame(new Rectangle(450, 1375, 150, 125));
            _thrownAnim.Origin = new Vector2(75, 62.5f);
            _thrownAnim.Speed = 250;
            _thrownAnim.Loop = false;

            _hurtAnim = new Animation();
            _hurtAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _hurtAnim.addFrame(new Rectangle(0, 1250, 150, 125));
            _hurtAnim.addFrame(new Rectangle(150, 1250, 150, 125));
            _hurtAnim.addFrame(new Rectangle(300, 1250, 150, 125));
            _hurtAnim.addFrame(new Rectangle(450, 1250, 150, 125));
            _hurtAnim.Origin = new Vector2(75, 62.5f);
            _hurtAnim.Speed = 250;
            _hurtAnim.Loop = false;

            _chargeAnim = new Animation();
            _chargeAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _chargeAnim.addFrame(new Rectangle(0, 750, 150, 125));
            _chargeAnim.addFrame(new Rectangle(150, 750, 150, 125));
            _chargeAnim.addFrame(new Rectangle(300, 750, 150, 125));
            _chargeAnim.addFrame(new Rectangle(450, 750, 150, 125));
            _chargeAnim.addFrame(new Rectangle(600, 750, 150, 125));
            _chargeAnim.addFrame(new Rectangle(750, 750, 150, 125));
            _chargeAnim.addFrame(new Rectangle(900, 750, 150, 125));
            _chargeAnim.Origin = new Vector2(75, 62.5f);
            _chargeAnim.Speed = 500;

            _chargeWarning = new Animation();
            _chargeWarning.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _chargeWarning.addFrame(new Rectangle(0, 375, 150, 125));
            _chargeWarning.addFrame(new Rectangle(150, 375, 150, 125));
            _chargeWarning.addFrame(new Rectangle(300, 375, 150, 125));
            _chargeWarning.addFrame(new Rectangle(450, 375, 150, 125));
            _chargeWarning.addFrame(new Rectangle(600, 375, 150, 125));
            _chargeWarning.addFrame(new Rectangle(750, 375, 150, 125));
            _chargeWarning.addFrame(new Rectangle(0, 500, 150, 125));
            _chargeWarning.addFrame(new Rectangle(150, 500, 150, 125));
            _chargeWarning.addFrame(new Rectangle(300, 500, 150, 125));
            _chargeWarning.addFrame(new Rectangle(0, 500, 150, 125));
            _chargeWarning.addFrame(new Rectangle(150, 500, 150, 125));
            _chargeWarning.addFrame(new Rectangle(300, 500, 150, 125));
            _chargeWarning.addFrame(new Rectangle(600, 500, 150, 125));
            _chargeWarning.Origin = new Vector2(75, 62.5f);
            _chargeWarning.Loop = false;
            _chargeWarning.Speed = 600;

            _smokeAttackIntroAnim = new Animation();
            _smokeAttackIntroAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            // Plays the first three smoke-attack frames in reverse order.
            _smokeAttackIntroAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _smokeAttackIntroAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _smokeAttackIntroAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _smokeAttackIntroAnim.Origin = new Vector2(75, 62.5f);
            _smokeAttackIntroAnim.Loop = false;
            _smokeAttackIntroAnim.Speed = 300;

            _smokeAttackAnim = new Animation();
            _smokeAttackAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _smokeAttackAnim.addFrame(new Rectangle(0, 250, 150, 125));
            _smokeAttackAnim.addFrame(new Rectangle(150, 250, 150, 125));
            _smokeAttackAnim.addFrame(new Rectangle(300, 250, 150, 125));
            _smokeAttackAnim.addFrame(new Rectangle(450, 250, 150, 125));
            _smokeAttackAnim.addFrame(new Rectangle(600, 250, 150, 125));
            _smokeAttackAnim.addFrame(new Rectangle(750, 250, 150, 125));
            _smokeAttackAnim.Origin = new Vector2(75, 62.5f);
            _smokeAttackAnim.Loop = false;
            _smokeAttackAnim.Speed = 250;

            _smokeAnim = new Animation();
            _smokeAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _smokeAnim.addFrame(new Rectangle(0, 625, 150, 125));
            _smokeAnim.addFrame(new Rectangle(150, 625, 150, 125));
            _smokeAnim.addFrame(new Rectangle(300, 625, 150, 125));
            _smokeAnim.addFrame(new Rectangle(450, 625, 150, 125));
            _smokeAnim.Origin = new Vector2(75, 62.5f);
            _smokeAnim.Loop = false;
            _smokeAnim.Speed = 250;

            _laughAnim = new Animation();
            _laughAnim.TheTexture = AssetManager.Instance.GetTexture("first_boss");
            _laughAnim.addFrame(new Rectangle(0, 1000, 150, 125));
            _laughAnim.addFrame(new Rectangle(150, 1000, 150, 125));
            _laughAnim.addFrame(new Rectangle(300, 1000, 150, 125));
            _laughAnim.addFrame(new Rectangle(450, 1000, 150, 125));
            _laughAnim.Origin = new Vector2(75, 62.5f);
            _laughAnim.Speed = 250;

            // Initial pose, so _currentAnimation is never null before _setAnimation first runs.
            _currentAnimation = _jumpAnim;
        }

        /// <summary>
        /// Runs on each contact between the main circle and Cat1 geometry. The impulse opposes the
        /// current vertical velocity, and the landing sound plays only on the first contact after
        /// leaving the ground and only when downward speed is above 25, so slow touchdowns are
        /// silent.
        /// </summary>
        private bool OnCollision(Geom g1, Geom g2, ContactList contactList)
        {
            //Jump code
            _personBody.ApplyImpulse(new Vector2(0, _personBody.LinearVelocity.Y * -1));

            if (!_onGround)
            {
                if (_personBody.LinearVelocity.Y > 25.0f)
                    AudioManager.Instance.PlaySound("PeopleSounds", "person_land", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            }

            _onGround = true;

            return true;
        }

        /// <summary>
        /// Collision used for when someone gets hit by the melee attack
        /// </summary>
        private bool MeleeCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Switching the box off, zeroing velocity and stopping both the charge and melee
            // timers ends a charge or slash the moment it connects; with both timers stopped, the
            // window check in Update does not switch the box back on.
            _meleeBody.Enabled = false;
            _personBody.LinearVelocity = Vector2.Zero;

            _chargeTimer.Stop();
            _meleeTimer.Stop();

            //It hit the player, play laugh and stop attack
            if (!_hurt && !_laughTimer.Running && g2.CollisionCategories == CollisionCategory.Cat3)
            {
                // A laugh starts only when the boss is not hurt, is not already laughing, and the
                // other geom's category set is exactly Cat3.
                _laughTimer.Start();
                AudioManager.Instance.PlaySound("PeopleSounds", "laugh", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));
            }

            //Play a sword deflect if colliding with a sword
            if(g2.CollisionCategories == CollisionCategory.Cat4 || g2.CollisionCategories == CollisionCategory.Cat5 ||
               g2.CollisionCategories == CollisionCategory.Cat14)
                AudioManager.Instance.PlaySound("WeaponSounds", "deflect", new Vector3(Position.X, Position.Y, 0));
            return true;
        }

        /// <summary>
        /// Collision used for when something hits you
        /// </summary>
        private bool DamageCollision(Geom g1, Geom g2, ContactList contactList)
        {
            /// Check if a shot has hit the geom
            if (g2.CollisionCategories == CollisionCategory.Cat4)
            {
                // A Cat4 hit costs one health point and cancels attacks through _hurtMe without
                // any knock-back; a Cat15 hit below also throws the boss.
                _health--;

                _meleeBody.Enabled = false;

                //Because this is an enemy, play a sound and knock them back
                AudioManager.Instance.PlaySound("PeopleSounds", "projectile_hit", new Vector3(Position.X, Position.Y, 0));
                _hurtMe();
            }

            // Check if a melee weapon (sword) has hit the geom
            if (g2.CollisionCategories == CollisionCategory.Cat15)
            {
                _health--;

                _meleeBody.Enabled = false;

                AudioManager.Instance.PlaySound("PeopleSounds", "hit1", new Vector3(Position.X, Position.Y, 0));

                // While already thrown, the direction from the first hit is kept. Otherwise it
                // comes from the attacker's AABB X: an attacker at 600 against a boss at 500 gives
                // _flipKnock false, so _throwMe pushes left with -10000 and turns the boss to face
                // right, toward the attacker.
                if (!_thrown)
                {
                    //Determine which way to throw the person, right or left
                    if (g2.AABB.Position.X > this.Position.X)
                        _flipKnock = false;
                    else
                        _flipKnock = true;
                }
                _throwMe();
            }
            // Health is checked after either branch, so the killing hit also plays the death
            // sound; Update disables the hit geom on the next frame once health is gone.
            if(_health <= 0)
                AudioManager.Instance.PlaySound("PeopleSounds", "boss_die", new Vector3(_personBody.Position.X, _personBody.Position.Y, 0));

            return true;
        }

        /// <summary>
        ///  OnSeperation which is used for when something is not on the ground anymore
        /// </summary>
        private void OnSeparation(Geom g1, Geom g2)
        {
           // Clears the ground flag whenever the circle separates from a Cat1 geom; the next
           // OnCollision sets it again.
           _onGround = false;
           
        }
        /// <summary>
        /// Sets animations of the boss
        /// </summary>
        private void _setAnimation()
        {
            // The order sets priority: hurt beats thrown, thrown beats every attack phase, attacks
            // beat running, and running (horizontal speed beyond 15 either way) beats laughing, so
            // a boss still sliding after a hit shows the run pose rather than the laugh. Death
            // overrides all of them below.
            if (_hurtTimer.Running)
                _currentAnimation = _hurtAnim;
            else if (_thrownTimer.Running)
                _currentAnimation = _thrownAnim;
            else if (_meleeTimer.Running)
                _currentAnimation = _swordSlashAnim;
            else if (_chargeTimer.Running)
                _currentAnimation = _chargeAnim;
            else if (_chargeWarningTimer.Running)
                _currentAnimation = _chargeWarning;
            else if (_smokeWarningTimer.Running)
                _currentAnimation = _smokeAttackIntroAnim;
            else if (_smokeTimer.Running)
                _currentAnimation = _smokeAttackAnim;
            else if(_personBody.LinearVelocity.X >15 || _personBody.LinearVelocity.X < -15)
                _currentAnimation = _runAnim;
            else if (_laughTimer.Running)
                _currentAnimation = _laughAnim;
            else
                _currentAnimation = _jumpAnim;

            if (_health <= 0)
                _currentAnimation = _deathAnim;

            // Facing is applied to whichever animation was chosen, every frame, so switching
            // animations never shows a stale flip.
            _currentAnimation.FlipHorizontal = _flipSprite;
        }


        /// <summary>
        /// Make the boss hurt, reset all timers
        /// </summary>
        private void _hurtMe()
        {
            // Stopping every warning and attack timer cancels any attack in progress; the three
            // cooldown timers are left running.
            _chargeWarningTimer.Stop();
            _chargeTimer.Stop();
            _attackWarningTimer.Stop();
            _meleeTimer.Stop();
            _smokeTimer.Stop();
            _smokeWarningTimer.Stop();

            _personBody.LinearVelocity = Vector2.Zero;
            _hurt = true;
            // The hurt animation is rewound and the timer is Reset before Start, so each hit
            // begins a fresh hurt phase even during an existing one.
            _hurtAnim.CurrentFrame = 0;
            _hurtTimer.Reset();
            _hurtTimer.Start();
            _personBody.LinearVelocity = Vector2.Zero;
            // Stopping the jump timer ends the upward force that _move applies while it runs.
            _jumpTimer.Stop();
        }

        /// <summary>
        /// Sets the boss to be sent into the air, mostly to use the timer since starting a timer requires a certain style of code.
        /// </summary>
        private void _throwMe()
        {
            // Cancels the same attack timers as _hurtMe.
            _chargeWarningTimer.Stop();
            _chargeTimer.Stop();
            _attackWarningTimer.Stop();
            _meleeTimer.Stop();
            _smokeTimer.Stop();
            _smokeWarningTimer.Stop();

            _thrown = true;
            _thrownAnim.CurrentFrame = 0;
            _thrownTimer.Reset();
            _thrownTimer.Start();
            _personBody.LinearVelocity = Vector2.Zero;
            _jumpTimer.Stop();
            _personBody.LinearVelocity = Vector2.Zero;

            // Velocity is zeroed above so the 10000 impulse is not added to existing motion.
            // _flipKnock true pushes right and faces left, false pushes left and faces right, so
            // the boss ends up facing the side the hit came from.
            if (_flipKnock)
                _personBody.ApplyImpulse(new Vector2(10000, 0));
            else
                _personBody.ApplyImpulse(new Vector2(-10000, 0));

            _flipSprite = _flipKnock;
        }

        /// <summary>
        /// Every timer is advanced first so all later checks in the frame see the same times; then
        /// come the melee window, the clearing of the hurt and thrown flags, behaviour or death
        /// handling, and animation selection, in that order.
        /// </summary>
        public virtual void Update(float gameTime)
        {
            _laughTimer.Update(gameTime);
            _meleeCooldown.Update(gameTime);
            _jumpTimer.Update(gameTime);
            _hurtTimer.Update(gameTime);
            _waitTimer.Update(gameTime);
            _waitTimerCooldown.Update(gameTime);
            _thrownTimer.Update(gameTime);
            _attackWarningTimer.Update(gameTime);
            _chargeTimer.Update(gameTime);
            _chargeWarningTimer.Update(gameTime);
            _chargeCoolDown.Update(gameTime);
            _smokeWarningTimer.Update(gameTime);
            _smokeTimer.Update(gameTime);
            _smokeCooldown.Update(gameTime);

            // Being hurt cancels a laugh, including one started on an earlier frame.
            if (_hurt)
                _laughTimer.Stop();

            // The smoke cloud only advances while the smoke attack runs; _smokeAttack rewinds it
            // to frame 0.
            if (_smokeTimer.Running)
                _smokeAnim.Update(gameTime);

            //Code for the melee attack. This checks between timers (sequencing)
            if (_meleeTimer.Expired)
            {
                // When the slash ends, its elapsed time is cleared and the melee box is switched
                // off.
                _meleeTimer.ElapsedTime = 0;
                _meleeBody.Enabled = false;
            }

            // && binds tighter than ||, so this reads as (melee running with ElapsedTime between
            // 100 and 400) or charge running: a slash hits only in the middle of its swing, while
            // a charge keeps the melee box active for its whole length. The box is switched off
            // again on melee expiry, in MeleeCollision, in DamageCollision or after death.
            if (_meleeTimer.Running && _meleeTimer.ElapsedTime > 100 && _meleeTimer.ElapsedTime < 400 || _chargeTimer.Running)
            {
                _meleeBody.Enabled = true;
            }

            // _hurt and _thrown stay true until their timers expire; while either is set,
            // _moveLeft and _moveRight apply no walking force.
            if (_hurtTimer.Expired)
            {
                _hurt = false;
            }
            if (_thrownTimer.Expired)
            {
                _thrown = false;
            }

            //Only attack if alive
            if (_health > 0)
            {
                // Both are skipped after death, so the attached bodies stop following the main
                // body and no new attack starts.
                _move(gameTime);
                _attack(gameTime);
            }
            else
            {
                //If the boss is dead, turn on gravity, disable his attack collision and his hit collider
                _meleeTimer.Stop();
                _meleeBody.Enabled = false;

                _personHitGeom.CollisionEnabled = false;
                _personBody.IgnoreGravity = false;
                _personGeom.CollisionEnabled = true;
            }

            // The pose is chosen after every state change of this frame, so it matches the timers
            // just updated.
            _setAnimation();
            _currentAnimation.Update(gameTime);
        }

        /// <summary>
        /// Takes care of the logic for attacks
        /// </summary>
        private void _attack(float gameTime)
        {
            _meleeTimer.Update(gameTime);

            // Marks that a slash was set up this frame, which keeps a charge warning from starting
            // below.
            bool closeAttack = false;

            //The boss should never attack while laughing or while melee is on cooldown
            if (!_laughTimer.Running && !_meleeCooldown.Running)
            {
                //Attack range (close attack)
                if ((PlayerPosition.X < Position.X - 10 && PlayerPosition.X > Position.X - 80) ||
                    (PlayerPosition.X > Position.X + 10 && PlayerPosition.X < Position.X + 80))
                {
                    // Example: with the boss at X 500, a player at 450 or 560 is in slash range,
                    // while one at 495 (within 10) or 420 (80 or more away) is not. The boss must
                    // also be on the ground and nearly still, with horizontal speed under 1 either
                    // way.
                    if (_onGround)
                    {
                        if (_personBody.LinearVelocity.X < 1 && _personBody.LinearVelocity.X > -1)
                        {
                            //Make sure already not attacking.
                            if (!_meleeTimer.Running)
                            {
                                // Facing is turned toward the player; at exactly equal X neither
                                // branch runs and the facing is kept.
                                closeAttack = true;

                                //Always the boss will be facing a certain direction, we can also check here if there is anything he needs to flip to.
                                if (PlayerPosition.X < Position.X)
                                {
                                    _flipSprite = true;
                                }
                                if (PlayerPosition.X > Position.X)
                                {
                                    _flipSprite = false;
                                }

                                //Check if no attack timers are running then start this melee attack
                                if (!_attackWarningTimer.Running && !_meleeTimer.Running && !_attackWarningTimer.Expired)
                                    _attackWarningTimer.Start();
                            }
                        }
                    }
                }
            }

            //Charge range (far attack)
            if (!closeAttack && !_attackWarningTimer.Running && !_smokeWarningTimer.Running && !_smokeTimer.Running && !_chargeCoolDown.Running
                && !_chargeWarningTimer.Expired && !_chargeWarningTimer.Running && !_chargeTimer.Running)
            {
                // A charge warning starts only when the player is more than 250 away on either
                // side, no slash was set up this frame, and no slash warning, smoke phase, charge
                // phase, charge warning or charge cooldown is active; rewinding the warning
                // animation lets it play from its start.
                if (PlayerPosition.X > Position.X + 250 || PlayerPosition.X < Position.X - 250)
                {
                    _chargeWarningTimer.Start();
                    _chargeWarning.CurrentFrame = 0;
                }
            }

            //Perform every attack
            if (_attackWarningTimer.Expired )
            {
                // The slash begins when its warning expires and the melee cooldown starts with it,
                // so the next warning cannot begin until the 400 cooldown has ended and the slash
                // is no longer running.
                _smashAttack();
                _meleeCooldown.Start();
                _attackWarningTimer.Reset();
            } 
            
            if (_chargeWarningTimer.Expired)
            {
                // The charge direction comes from the current facing inside _chargeAttack; Reset
                // is needed because the start guard above rejects an expired warning.
                _chargeAttack();
                _chargeWarningTimer.Reset();
            }

            if (_smokeWarningTimer.Expired)
            {
                // Same pattern for the smoke attack: it runs when the smoke warning expires, and
                // the warning is then reset.
                _smokeAttack();
                _smokeWarningTimer.Reset();
            }
        }

        /// <summary>
        /// Handles the movement of the boss
        /// </summary>
        private void _move(float gameTime)
        {
            //Updating sensors
            _personSideSensorLeftBody.Position = new Vector2(_personBody.Position.X - 30, _personBody.Position.Y - 40);
            // The side sensors sit 30 units left and right of the body and 40 above it.
            _personSideSensorRightBody.Position = new Vector2(_personBody.Position.X + 30, _personBody.Position.Y - 40);

            //Updating melee body
            if (_flipSprite)
            {
                // The 40 by 40 melee box sits 40 units in front at 15 above centre, and the smoke
                // box 50 units in front at 25 below; both follow _flipSprite, so a turn moves them
                // to the other side on the same frame.
                _meleeBody.Position = new Vector2(_personBody.Position.X - 40, _personBody.Position.Y - 15);
                _smokeBody.Position = new Vector2(_personBody.Position.X - 50, _personBody.Position.Y + 25);
            }
            else
            {
                _meleeBody.Position = new Vector2(_personBody.Position.X + 40, _personBody.Position.Y - 15);
                _smokeBody.Position = new Vector2(_personBody.Position.X + 50, _personBody.Position.Y + 25);
            }

            //Updating larger geom (used for collisions)
            _personHitBody.Position = new Vector2(_personBody.Position.X, _personBody.Position.Y - 20);

            //Jump code
            //Ranges from -4200 to -3600, meaning jump start higher and sort of less high towards the end
            if (_jumpTimer.Running)
            {
                // Marking the boss airborne while the jump timer runs blocks both another jump and
                // close attacks until OnCollision reports a landing. Example: at ElapsedTime 100
                // the upward force is 3900 times gameTime.
                _onGround = false;
                _personBody.ApplyForce(new Vector2(0, -(4200 - _jumpTimer.ElapsedTime * 3) * gameTime));
            }

            //Run animation speed follows the movement speed
            if (_personBody.LinearVelocity.X > 0)
                _runAnim.Speed = 600 - _personBody.LinearVelocity.X + 200;
            else
                _runAnim.Speed = 600 - _personBody.LinearVelocity.X * -1 + 200;

            // Damage from the 100 by 50 smoke box is on only from 100 to 200 ms of the 250 ms
            // _smokeTimer.
            if (_smokeTimer.ElapsedTime > 100 && _smokeTimer.ElapsedTime < 200)
                _smokeBody.Enabled = true;
            else
                _smokeBody.Enabled = false;

            //Check don't wait if running, cooldown, plus or minus tons of specifics to make the pacing unpredictable
            if (!_laughTimer.Running && !_smokeWarningTimer.Running && !_smokeTimer.Running && !_chargeWarningTimer.Running &&
                !_chargeTimer.Running && PlayerAttacking && _waitTimerCooldown.Expired)
            {
                // Once the 1000 cooldown has expired and the player is attacking within 300 units
                // on either side, the cooldown restarts before the roll, so this block runs at
                // most once per cooldown. Next(100) returns 0 to 99, so 74 of 100 outcomes pass
                // the > 25 test and start the 300 wait; if the player is also within 200 and the
                // boss is on the ground with no jump running, it jumps too. A player at exactly
                // the boss's X matches neither side.
                if ((Position.X > PlayerPosition.X && Position.X < PlayerPosition.X + 300) ||
                      (Position.X < PlayerPosition.X && Position.X > PlayerPosition.X - 300))
                {
                    //Cooldown code, also start the timer so it doesn't evaluate these if statements over and over
                    _waitTimerCooldown.Reset();
                    _waitTimerCooldown.Start();

                    if (_ranGen.Next(100) > 25)
                    {
                        // While the wait runs, the chase code below calls _moveStop instead of
                        // moving.
                        _waitTimer.Start();

                        // The player must be within 200 units on either side, and the boss on
                        // the ground with no jump already running.
                        if (((Position.X > PlayerPosition.X && Position.X < PlayerPosition.X + 200) ||
                            (Position.X < PlayerPosition.X && Position.X > PlayerPosition.X - 200)) && !_jumpTimer.Running && _onGround)
                                _jumpTimer.Start();
                    }
                }
            }
            
            //Run towards the player unless he's within a certain range
            if (!_laughTimer.Running && !_waitTimer.Running && !_chargeTimer.Running)
            {
                // Chase with a 100-unit dead zone: a boss at 500 moves left for a player below 400
                // and right for one above 600, and otherwise only stops if it is already slow.
                if (PlayerPosition.X < Position.X - 100)
                {
                    _moveLeft(gameTime);
                }
                else if (PlayerPosition.X > Position.X + 100)
                {
                    _moveRight(gameTime);
                }
                else _moveStop(gameTime);
            }
            //Charge code
            else if (_chargeTimer.Running)
            {
                // During a charge the direction is the one saved in _chargeLeft when it started,
                // not the player's current side.
                if (_chargeLeft)
                {
                    _moveLeft(gameTime);
                }
                else if(!_chargeLeft)
                {
                    _moveRight(gameTime);
                }
            }
            else _moveStop(gameTime);
        }

        /// <summary>
        /// Makes the boss move towards the left if possible, plus check for tons of things that will limit his movement to the left
        /// </summary>
        private void _moveLeft(float gameTime)
        {
            //Make sure the boss cant move if he's attacking, etc
            if (_canMoveLeft && !_hurtTimer.Running && !_thrown && !_hurt && !_meleeTimer.Running && 
                !_chargeTimer.Running && !_chargeWarningTimer.Running && !_smokeWarningTimer.Running && !_smokeTimer.Running)
            {
                //Code to not suddenly move 
                if (_personBody.LinearVelocity.X > 0)
                    _personBody.ApplyForce(new Vector2(-750 * gameTime, 0));
                else if (_personBody.LinearVelocity.X > _maxMoveSpeed * -1)
                    _personBody.ApplyForce(new Vector2(-1500 * gameTime, 0));
            }
            //Charge code
            else if (_chargeTimer.Running && _personBody.LinearVelocity.X > _maxMoveSpeed * -2)
            {
                // The charge branch does not check _canMoveLeft or the hurt and thrown flags, and
                // pushes with twice the walking force until speed reaches twice _maxMoveSpeed,
                // -1000.
                _personBody.ApplyForce(new Vector2(-3000 * gameTime, 0));
            }

            // Facing is set to left even when no force was applied, so a busy or blocked boss
            // still turns the way it was sent. In the walking branch above, a body still moving
            // right gets only -750 times gameTime to brake first, and leftward force stops once
            // speed reaches -500.
            _flipSprite = true;
        }

        /// <summary>
        /// Makes the boss move towards the right. Read comments in MoveLeft() for important stuff about the code
        /// </summary>
        private void _moveRight(float gameTime)
        {
            // Mirror of _moveLeft: a braking force of 750 while still moving left, 1500 until
            // speed reaches +500, and a charge force of 3000 until +1000.
            if (_canMoveRight && !_hurtTimer.Running && !_thrown && !_hurt && !_meleeTimer.Running && 
                !_chargeTimer.Running && !_chargeWarningTimer.Running && !_smokeWarningTimer.Running && !_smokeTimer.Running)
            {
                if (_personBody.LinearVelocity.X < 0)
                    _personBody.ApplyForce(new Vector2(750 * gameTime, 0));
                else if (_personBody.LinearVelocity.X < _maxMoveSpeed)
                    _personBody.ApplyForce(new Vector2(1500 * gameTime, 0));
            }
            else if (_chargeTimer.Running && _personBody.LinearVelocity.X < _maxMoveSpeed * 2)
            {
                _personBody.ApplyForce(new Vector2(3000 * gameTime, 0));
            }
            // Faces right whether or not a force was applied.
            _flipSprite = false;
        }

        /// <summary>
        /// Stop the boss from moving
        /// </summary>
        private void _moveStop(float gameTime)
        {
            // Only speeds already under 20 either way are snapped to zero, with vertical speed
            // kept; a body moving at 300 keeps sliding under drag until it drops below 20.
            if (_personBody.LinearVelocity.X < 20 && _personBody.LinearVelocity.X > -20)
                _personBody.LinearVelocity = new Vector2(0, _personBody.LinearVelocity.Y);
        }

        //Attack code, resets animation and makes the melee attack animation!
        private void _smashAttack()
        {
            // Rewinding the one-shot slash animation lets it play from its first frame, and
            // starting _meleeTimer opens the hitbox window that Update checks.
            _swordSlashAnim.CurrentFrame = 0;
            _meleeTimer.Start();
        }

        private void _chargeAttack()
        {
            // The direction is fixed from the facing at this moment, which the chase calls to
            // _moveLeft and _moveRight last set, and the 500 charge and its 3000 cooldown start
            // together.
            _chargeLeft = _flipSprite;
            _chargeTimer.Start();
            _chargeCoolDown.Start();
        }

        private void _smokeAttack()
        {
            // Rewinds both the boss pose and the separate smoke cloud, then starts the 250 smoke
            // phase, during which _move enables the smoke box and Update advances the cloud.
            _smokeAttackAnim.CurrentFrame = 0;
            _smokeAnim.CurrentFrame = 0;
            _smokeTimer.Start();
            _smokeCooldown.Start();
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 drawPosition)
        {
            // The boss is drawn 15 units toward the side it faces.
            if (_flipSprite)
                _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X - 15, drawPosition.Y));
            else
                _currentAnimation.Draw(spriteBatch, new Vector2(drawPosition.X + 15, drawPosition.Y));

            if (_smokeTimer.Running)
            {
                _smokeAnim.FlipHorizontal = _flipSprite;
                
                // The cloud is drawn 90 in front and 10 lower, and the debug collision sprite at
                // the same 50 and 25 offsets from drawPosition that _move uses for the smoke body.
                if (_flipSprite)
                {
                    _smokeAnim.Draw(spriteBatch, new Vector2(drawPosition.X - 90, drawPosition.Y + 10));
                    SmokeColDisp.Draw(spriteBatch, new Vector2(drawPosition.X - 50, drawPosition.Y + 25));
                }
                else
                {
                    _smokeAnim.Draw(spriteBatch, new Vector2(drawPosition.X + 90, drawPosition.Y + 10));
                    SmokeColDisp.Draw(spriteBatch, new Vector2(drawPosition.X + 50, drawPosition.Y + 25));
                }
            }
        }

        #region Drawable Stuff
        public bool IgnoreParallax { get; set; }
        public int Layer { get; set; }

        public virtual Vector2 Position
        {
            get
            {
                // Reported 32 above the body centre; the range checks use only X, so the offset
                // affects callers and the sounds played at Position.
                return new Vector2(_personBody.Position.X, _personBody.Position.Y - 32);
            }
            set { _personBody.Position = value; }
        }
        public Vector2 Scale
        {
            get
            {
                // Fixed at (1, 2); the setter discards any value.
                return new Vector2(1, 2);
            }
            set { }
        }

        public Vector2 Size
        {
            // Fixed at 150 by 150, unlike the 150 by 125 animation cells.
            get { return new Vector2(150, 150); }
        }

        public Color Tint { get; set; }
        #endregion

    }
}
