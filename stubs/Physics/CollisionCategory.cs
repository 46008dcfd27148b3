// Stand-in for Farseer Physics 2.x (not served by any registry): a small working replacement
// written from the game's own calls.
using System;

namespace FarseerGames.FarseerPhysics
{
    [Flags]
    public enum CollisionCategory
    {
        None = 0,
        All = int.MaxValue,
    }
}
