/*
 * Holds every enemy of a level in one list, recycles entries whose Reuse flag is set, and runs
 * their per-frame logic. Each Add method looks for a reusable entry of its own concrete type and
 * calls Recreate on it, or else builds a new one and appends it; either way _setOrder then stamps
 * the last entry in the list. Update sends each index through EnemyUpdate. EnemyUpdate checks
 * bounds, runs the enemy's own Update, gives it a zone from the platforms when it asks for one,
 * flags nearby thrown shurikens, sets WaitHere through CompareEnemies, copies player state onto
 * the enemy, and may mark the player as in stealth-kill range.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Kapow;
using Kapow.Kapow2D;
using Soldier.Projectiles;

namespace Soldier
{
    public class EnemyManager
    {

        /// <summary>
        /// The one list that the counts, every Add method, Update and Reset all share. Nothing in
        /// this class removes entries, so the list only grows, and a recycled enemy keeps its
        /// index.
        /// </summary>
        private List<Enemies.Enemy> _enemies = new List<Enemies.Enemy>();
        private List<Rectangle> _moveUpPoints = new List<Rectangle>();
        private List<Rectangle> _moveDownPoints = new List<Rectangle>();

        /// <summary>
        /// Setting this replaces the shared list outright, and later Add, Update and Reset calls
        /// then work on the new list.
        /// </summary>
        public List<Enemies.Enemy> Enemies
        {
            get { return _enemies; }
            set { _enemies = value; }
        }

        /// <summary>
        /// The two move point lists are only stored and exposed here; no method in this class reads
        /// them.
        /// </summary>
        public List<Rectangle> MoveUpPoints
        {
            get { return _moveUpPoints; }
            set { _moveUpPoints = value; }
        }

        public List<Rectangle> MoveDownPoints
        {
            get { return _moveDownPoints; }
            set { _moveDownPoints = value; }
        }

        public int LightEnemyCount
        {
            get
            {
                // Counts only living LightNinja entries. Entries at Health zero or below stay in
                // the list but are skipped, so the result can be smaller than the number of ninjas
                // stored.
                int k = 0;
                
                foreach( Enemies.Enemy e in Enemies)
                    if (e is Enemies.LightNinja && e.Health > 0)
                        k++;

                return k;
            }
        }

        public int EnemyCount
        {
            get 
            {
                // Counts every living enemy except Ghost instances, so the ghost that AddSkeleton
                // appends next to each new skeleton is not counted. For example, one live skeleton
                // and its ghost give 1.
                int k = 0;

                foreach( Enemies.Enemy e in Enemies)
                    if (e.Health > 0 && !(e is Enemies.Ghost))
                        k++;

                return k;
            }
        }

        /// <summary>
        /// Sets Order on the last list element to the list length, so with 4 entries the fourth
        /// gets Order 4. When an Add method recycles an earlier entry, this call still stamps the
        /// last element, not the recycled one.
        /// </summary>
        private void _setOrder()
        {
            _enemies[_enemies.Count - 1].Order = _enemies.Count;
        }

        public Enemies.Enemy AddLightNinja( Vector2 position, Rectangle patrol, Rectangle zone, 
            string name, PhysicsManager _phys )
        {

            // The first entry that has Reuse set and is a LightNinja is reinitialised in place
            // through Recreate and returned. A new LightNinja is built with the physics manager
            // and appended only when no such entry exists. The other Add methods follow the same
            // search-then-append pattern for their own types.
            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.LightNinja)
                {
                    e.Recreate( position, patrol, zone, name);
                    _setOrder();
                    return e;
                }
            }

            _enemies.Add( new Enemies.LightNinja( position, patrol, zone, name, _phys) );
            _setOrder();
            return _enemies[_enemies.Count - 1];
        }

        public Enemies.Enemy AddPoleaxe( Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys )
        {
            
            foreach (Enemies.Enemy e in _enemies)
            {
                if ( e.Reuse && e is Enemies.Poleaxe)
                {
                    e.Recreate( position, patrol, zone, name);
                    _setOrder();
                    return e;
                }
            }


            _enemies.Add( new Enemies.Poleaxe( position, patrol, zone, name, _phys ) );
            _setOrder();
            return _enemies[ _enemies.Count - 1 ];
        }

        public Enemies.Enemy AddSpear( Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys )
        {
           
            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.Spear)
                {
                    e.Recreate( position, patrol, zone, name);
                    _setOrder();
                    return e;
                }
            }


            _enemies.Add( new Enemies.Spear( position, patrol, zone, name, _phys ) );
            _setOrder();
            return _enemies[_enemies.Count - 1];
        }

        public Enemies.Enemy AddRanger(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys)
        {
            
            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.Ranger)
                {
                    e.Recreate( position, patrol, zone, name);
                    _setOrder();
                    return e;
                }
            }


            _enemies.Add( new Enemies.Ranger( position, patrol, zone, name, _phys ) );
            _setOrder();
            return _enemies[ _enemies.Count - 1 ];
        }

        public Enemies.Enemy AddElite(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys)
        {

            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.Elite)
                {
                    e.Recreate( position, patrol, zone, name);
                    _setOrder();
                    return e;
                }
            }


            _enemies.Add( new Enemies.Elite( position, patrol, zone, name, _phys) );
            _setOrder();
            return _enemies[ _enemies.Count - 1 ];
        }

        public Enemies.Enemy AddArcher(Vector2 position, Rectangle patrol, Rectangle zone, string name, PhysicsManager _phys)
        {
            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.Archer)
                {
                    e.Recreate( position, patrol, zone, name);
                    _setOrder();
                    return e;
                }
            }


            _enemies.Add(new Enemies.Archer( position, patrol, zone, name, _phys));
            _setOrder();
            return _enemies[ _enemies.Count - 1 ];
        }

        /// <summary>
        /// Skeletons take no patrol area, so a recycled one receives an empty Rectangle for patrol.
        /// A new skeleton is appended, then the enemy returned by its setupGhost is appended after
        /// it, so two entries are added and the method returns that second entry rather than the
        /// skeleton. A recycled skeleton returns the skeleton itself.
        /// </summary>
        public Enemies.Enemy AddSkeleton( Vector2 position, Rectangle zone, string name, PhysicsManager _phys )
        {
           
            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.Skeleton)
                {
                    e.Recreate( position, new Rectangle(), zone, name);
                    _setOrder();
                    return e;
                }
            }


            Enemies.Skeleton  sk;
            sk = new Enemies.Skeleton(position, zone, name, _phys);
            _enemies.Add( sk );
            _enemies.Add(sk.setupGhost( _phys ));
            _setOrder();
            return _enemies[ _enemies.Count - 1 ];
        }

        /// <summary>
        /// Unlike the other Add methods, name comes before zone here, and that order is passed
        /// straight to the Skull constructor.
        /// </summary>
        public Enemies.Enemy AddSkull(Vector2 position, string name, Rectangle zone, PhysicsManager _phys)
        {
            foreach (Enemies.Enemy e in _enemies)
            {
                if (e.Reuse && e is Enemies.Skull)
                {
                    e.Recreate( position, new Rectangle(), zone, name);
                    _setOrder();
                    return e;
                }
            }


            _enemies.Add( new Enemies.Skull( position, name, zone, _phys ) );
            _setOrder();
            return _enemies[_enemies.Count - 1];
        }

        public void Update( float gameTime, Rectangle levelBounds, List<Rectangle> _platforms, 
            List<Projectile> _proj, Player thePlayer, Rectangle _cam, ProjectilesManager _projectileManager )
        {
            // Enabled is forced true on every entry just before it is tested, so each enemy in the
            // list, dead ones included, goes through EnemyUpdate on every call.
            for (int i = 0; i < _enemies.Count; i++)
            {
                _enemies[i].Enabled = true;

                if( _enemies[ i ].Enabled )
                    EnemyUpdate( gameTime, i, levelBounds, _platforms, _proj, thePlayer, _projectileManager);
            }
        }

        private void EnemyUpdate(float gameTime, int i, 
            Rectangle levelBounds, 
            List<Rectangle> _platforms,
            List<Projectile> _proj,
            Player thePlayer, 
            ProjectilesManager _projectileManager)
        {
            // i need to be able to delete old ones BUT I also need to not have to keep making new ones so lets have
            // a Add method that searches for old ones and makes new ones if it cant find any. Then these ones can be recycled.

            if (_enemies[i].OutBounds( levelBounds ))
                _enemies[i].Health = 0;

            // An enemy outside levelBounds has had its Health zeroed just above, before its own
            // Update runs in this call.
            _enemies[i].Update( gameTime, _projectileManager);
            
            // WaitHere is cleared after the enemy's Update and is set again only by CompareEnemies
            // below, so the value the enemy reads on its next update reflects this pass's
            // neighbours.
            _enemies[i].WaitHere = false;

            // The platform loops do not stop at a match, so every matching platform calls
            // CreateZone, and with several matches the last one in _platforms wins.
            if( _enemies[ i ].NeedZone )
            {
                if( _enemies[ i ].Name == "Skeleton" )
                {
                    foreach( Rectangle r in _platforms )
                    {
                        // For skeletons, X must fall between Left - Width/2 + 15 and Right -
                        // Width/2 - 15, and Y must be under 100 above to 50 below r.Y. For
                        // example, a platform with X 200 and Width 100 gives X strictly between
                        // 165 and 235.
                        if( _enemies[ i ].Position.X > r.Left - r.Width / 2 + 15 &&
                            _enemies[ i ].Position.X < r.Right - r.Width / 2 - 15 &&
                            _enemies[ i ].Position.Y < r.Y + 50 &&
                            _enemies[ i ].Position.Y > r.Y - 100 )
                        {
                            _enemies[ i ].CreateZone( r );
                            _enemies[ i ].NeedZone = false;
                        }
                    }
                }
                else
                {
                    foreach( Rectangle platform in _platforms )
                    {
                        // Other enemies use the same X window, but Y only has to be greater than
                        // Top - 100, with no lower limit.
                        if( _enemies[ i ].Position.X > platform.Left - platform.Width / 2 + 15 &&
                            _enemies[ i ].Position.X < platform.Right - platform.Width / 2 - 15 &&
                            _enemies[ i ].Position.Y > platform.Top - 100)
                        {
                            _enemies[ i ].CreateZone( platform );
                            _enemies[ i ].NeedZone = false;
                        }
                    }
                }
            }


            // ProjNear is rebuilt from false each pass. It becomes true only for an active,
            // friendly, non-lethal Shuriken within 300 horizontally and 100 vertically that lies
            // behind the enemy: left of it when facing right, right of it when facing left.
            _enemies[i].ProjNear = false;
            foreach( Projectile p in _proj )
            {
                if( p.Active && p.Friendly && p is Shuriken )
                {
                    Shuriken m = (Shuriken)p;
                    if( !m.Lethal && p.Position.X > _enemies[ i ].Position.X - 300 && 
                        p.Position.X < _enemies[ i ].Position.X + 300 &&
                        p.Position.Y > _enemies[ i ].Position.Y - 100 &&
                        p.Position.Y < _enemies[ i ].Position.Y + 100 )
                    {
                        if( p.Position.X < _enemies[ i ].Position.X && _enemies[ i ].FacingRight )
                            _enemies[ i ].ProjNear = true;
                        else if( p.Position.X > _enemies[ i ].Position.X && !_enemies[ i ].FacingRight )
                            _enemies[ i ].ProjNear = true;
                    }
                }
            }

            // Every other enabled, living enemy within 50 vertically is compared, with the current
            // enemy passed first, so only the current enemy's WaitHere can change here.
            foreach (Enemies.Enemy e in _enemies)
            {
                if( e != _enemies[ i ] && e.Enabled && e.Health > 0 &&
                    e.Position.Y > _enemies[ i ].Position.Y - 50 && 
                    e.Position.Y < _enemies[ i ].Position.Y + 50 )
                    CompareEnemies( _enemies[ i ], e);
            }
            // Player state is copied onto the enemy on each pass, so enemy logic reads these
            // fields instead of holding the Player.
            _enemies[ i ].PlayerPosition = thePlayer.Position;
            _enemies[ i ].PlayerOnground = thePlayer.OnGround;
            _enemies[ i ].PlayerDead = thePlayer.Health <= 0;
            _enemies[ i ].PlayerAttacking = thePlayer.Attacking;
           
            // This method only ever sets StealthKillRange to true. Once any living, inactive enemy
            // is within 200 horizontally and 50 vertically of the player, the flag is set, and the
            // enemies after it skip the test.
            if( !thePlayer.StealthKillRange && _enemies[i].Health > 0 && !_enemies[i].Active &&
                thePlayer.Position.Y > _enemies[i].Position.Y - 50 && 
                thePlayer.Position.Y < _enemies[i].Position.Y + 50 &&
                thePlayer.Position.X > _enemies[i].Position.X - 200 && 
                thePlayer.Position.X < _enemies[i].Position.X + 200 )
            {
                thePlayer.StealthKillRange = true;
            }
        }

        /// <summary>
        /// Only enemies facing the same way are compared. e1 waits when it is up to 50 ahead of e2
        /// in its facing direction. For example, both facing right with e1 at 120 and e2 at 100, e1
        /// waits. Opposite facings never set WaitHere.
        /// </summary>
        private void CompareEnemies(Enemies.Enemy e1, Enemies.Enemy e2)
        {
            
            if (e1.FacingRight == e2.FacingRight)
            {
                if (e1.FacingRight)
                {
                    if (e1.Position.X > e2.Position.X && e1.Position.X < e2.Position.X + 50)
                        e1.WaitHere = true;
                }
                else
                {
                    if (e1.Position.X > e2.Position.X - 50 && e1.Position.X < e2.Position.X)
                        e1.WaitHere = true;
                }
            }
        }

        /// <summary>
        /// Calls Reset on each entry. The enemy list and the move point lists themselves are left
        /// as they are.
        /// </summary>
        public void Reset()
        {
            foreach( Enemies.Enemy e in _enemies )
            {
                e.Reset();
            }
        }
    }
}
