/*
 * Base for scripted characters. It is a Person whose _move is empty, so timers and animation still
 * update but nothing steers it. It adds a _specialAnim slot and an Init hook that subclasses use
 * to build their animations from a texture name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kapow;
using Kapow.Kapow2D;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Soldier
{
    class NPC : Person
    {
        protected Animation _specialAnim;
        
        public NPC(PhysicsManager _phys)
            : base(_phys)
        {

        }

        public virtual void Init(string _filename)
        {

        }

        protected override void _move(float gameTime)
        {

        }

        public override void Update(float gameTime, ProjectilesManager _projectileManager)
        {
            base.Update(gameTime, _projectileManager);
        }
    }
}
