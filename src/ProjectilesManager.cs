/*
 * Object pool for every projectile in the game. Initialize builds a fixed set of fifteen and adds
 * each one to the last camera layer. Each Add method takes the first idle projectile of the
 * requested type, positions, resets and aims it, marks it friendly or hostile, and moves it from
 * the inactive list to the active list. If no projectile of that type is free, the request is
 * dropped. Update steps the active projectiles, returns any that have gone inactive to the pool,
 * and keeps the fire emitters of idle fire projectiles running.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Kapow;
using Kapow.Kapow2D;

using Soldier.Projectiles;

namespace Soldier
{
    public class ProjectilesManager
    {
        /// <summary>
        /// Projectiles in flight; the Projectiles property returns this same list.
        /// </summary>
        private List<Projectile> _activeProjectiles;
        /// <summary>
        /// Idle projectiles; the order of this list decides which instance each Add method reuses.
        /// </summary>
        private List<Projectile> _inactiveProjectiles;
        /// <summary>
        /// Passed to each active projectile's Offscreen check on every update.
        /// </summary>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Must run before any Add or Update call, because it creates both lists. Each projectile
        /// is added to the camera once here, so moving it between lists never touches the camera.
        /// </summary>
        public void Initialize(Camera2D Camera, PhysicsManager _phys)
        {
            _activeProjectiles = new List<Projectile>();
            _inactiveProjectiles = new List<Projectile>();

            // The index decides the type: 0 to 4 are shurikens, 5 to 9 arrows, and 10 to 14 one
            // each of the other five kinds. These counts cap how many of each can fly at once: a
            // sixth shuriken request while five are active is ignored.
            for (int i = 0; i < 15; i++)
            {
                if (i < 5)
                {
                    _inactiveProjectiles.Add(new Shuriken(_phys));
                }
                else if (i < 10)
                {
                    _inactiveProjectiles.Add(new Arrow(_phys));
                }
                else if (i < 11)
                {
                    _inactiveProjectiles.Add(new LightningBall(_phys));
                }
                else if (i < 12)
                {
                    _inactiveProjectiles.Add(new Lightning(_phys));
                }
                else if (i < 13)
                {
                    _inactiveProjectiles.Add(new FireBall(_phys));
                }
                else if (i < 14)
                {
                    _inactiveProjectiles.Add(new Fire(_phys));
                }
                else if (i < 15)
                {
                    _inactiveProjectiles.Add(new PoisonBall(_phys));
                }
            }

            foreach (Projectile p in _inactiveProjectiles)
            {
                Camera.Layers[Camera.Layers.Count - 1].Add(p);
            }
        }

        /// <summary>
        /// Used for reinitialization purposes only
        /// </summary>
        public void Reset()
        {
            // Replaces both lists without touching the camera layers. The pool stays empty until
            // Initialize runs again, so until then every Add call finds nothing.
            _activeProjectiles = new List<Projectile>();
            _inactiveProjectiles = new List<Projectile>();
        }

        public List<Projectile> Projectiles
        {
            get
            {
                // Returns the live list, so callers see later changes to the pool.
                return _activeProjectiles;
            }
        }

        /// <summary>
        /// Friendly shuriken; isStar is passed to setType. It shares the five shurikens with
        /// AddEnemyShuriken.
        /// </summary>
        public void AddShuriken(Vector2 Position, bool FlipDirection, Vector2 force, bool isStar)
        {

            // Scans in pool order and returns after the first match, so at most one projectile is
            // launched per call. Removing from the list inside the loop is harmless because the
            // loop ends right away.
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is Shuriken)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = true;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    Shuriken s = (Shuriken)p;
                    s.setType(isStar);
                    _activeProjectiles.Add(s);
                    _inactiveProjectiles.Remove(s);

                    return;
                }
            }
        }

        public void AddArrow(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];
                
                if (!p.Active && p is Arrow)
                {
                    // Only the arrow methods count launches in TimesUsed.
                    p.TimesUsed++;
                    p.Position = Position;
                    p.ResetForUse();
                    
                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    p.setForce(force);
                    // Hostile arrow; AddFriendlyArrow differs only in setting Friendly to true.
                    p.Friendly = false;
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }
        public void AddFriendlyArrow(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is Arrow)
                {
                    p.TimesUsed++;
                    p.Position = Position;
                    p.ResetForUse();

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    p.setForce(force);
                    p.Friendly = true;
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }

        /// <summary>
        /// Same as AddFriendlyArrow, but it also sets the arrow's Downward flag before activating
        /// it.
        /// </summary>
        public void AddDownwardArrow(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is Arrow)
                {
                    p.TimesUsed++;
                    p.Position = Position;
                    p.ResetForUse();

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    p.setForce(force);
                    p.Friendly = true;

                    Arrow arr = (Arrow)p;
                    arr.Downward = true;

                    _activeProjectiles.Add(arr);
                    _inactiveProjectiles.Remove(arr);

                    return;
                }
            }
        }

        /// <summary>
        /// Hostile shuriken that always calls setType(true). It takes from the same five shurikens
        /// the player uses, so enemy and player throws compete for them.
        /// </summary>
        public void AddEnemyShuriken(Vector2 Position, bool FlipDirection, Vector2 force)
        {

            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is Shuriken)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = false;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    Shuriken s = (Shuriken)p;
                    s.setType(true);
                    _activeProjectiles.Add(s);
                    _inactiveProjectiles.Remove(s);

                    return;
                }
            }
        }

        /// <summary>
        /// Hostile poison ball. Only one exists, so a request while it is already flying does
        /// nothing; the same holds for the lightning ball, lightning, fireball and fire methods
        /// below.
        /// </summary>
        public void AddPoisonBall(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is PoisonBall)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = false;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }

        /// <summary>
        /// Hostile lightning ball from the single pooled instance.
        /// </summary>
        public void AddLightningBall(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is LightningBall)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = false;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }

        /// <summary>
        /// Hostile lightning from the single pooled instance.
        /// </summary>
        public void AddLightning(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is Lightning)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = false;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }

        /// <summary>
        /// Hostile fireball from the single pooled instance.
        /// </summary>
        public void AddFireBall(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is FireBall)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = false;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }

        /// <summary>
        /// Hostile fire from the single pooled instance.
        /// </summary>
        public void AddFire(Vector2 Position, bool FlipDirection, Vector2 force)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (!p.Active && p is Fire)
                {
                    p.Position = Position;
                    p.ResetForUse();
                    p.setForce(force);
                    p.Friendly = false;

                    if (FlipDirection)
                    {
                        p.FlipDirection();
                    }
                    _activeProjectiles.Add(p);
                    _inactiveProjectiles.Remove(p);

                    return;
                }
            }
        }
        /// <summary>
        /// Active projectiles are updated and then checked against Bounds. One already found
        /// inactive goes back to the pool, and i is decremented so the element that moves into its
        /// slot is not skipped. Example: with active [A, B, C] and B inactive, B is removed, C
        /// moves to index 1, and the next pass reads index 1. A projectile that becomes inactive
        /// during its own update stays in the active list until the next call.
        /// </summary>
        public void Update(float gameTime)
        {
            for (int i = 0; i < _activeProjectiles.Count; i++)
            {
                Projectile _p = _activeProjectiles[i];

                if (_p.Active)
                {
                    _p.Update(gameTime);
                    _p.Offscreen(Bounds);
                }
                else
                {
                    _inactiveProjectiles.Add(_p);
                    _activeProjectiles.Remove(_p);
                    i--;
                }
            }

            // The emitters of idle Fire and FireBall projectiles still advance every frame. For
            // active projectiles this loop does nothing.
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (p is Fire)
                {
                    Fire f = (Fire)p;
                    f.FireEmitter.Update(gameTime);
                }
                else if (p is FireBall)
                {
                    FireBall fb = (FireBall)p;
                    fb.FireEmitter.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Adds the fire emitters to the second-to-last camera layer, one below the layer that
        /// holds the projectiles. It scans only the inactive list, so any fire projectile that is
        /// active when it runs is skipped. Calling it right after Initialize, when every projectile
        /// is idle, covers all of them.
        /// </summary>
        public void AddEmittersToCam(Camera2D _cam)
        {
            for (int i = 0; i < _inactiveProjectiles.Count; i++)
            {
                Projectile p = _inactiveProjectiles[i];

                if (p is Fire)
                {
                    Fire f = (Fire)p;
                    _cam.Layers[_cam.Layers.Count - 2].Add(f.FireEmitter);
                }

                if (p is FireBall)
                {
                    FireBall fb = (FireBall)p;
                    _cam.Layers[_cam.Layers.Count - 2].Add(fb.FireEmitter);
                }
            }
        }
    }
}
