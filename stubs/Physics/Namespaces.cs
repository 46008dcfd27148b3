// Stand-in for Farseer Physics 2.x (not served by any registry): namespaces the game imports but
// uses nothing from. A namespace only exists once it holds a type, so each gets one small internal
// placeholder type and the game's using directives compile.

namespace FarseerGames.FarseerPhysics.Mathematics
{
    /// <summary>Placeholder so that this namespace exists.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics.Springs
{
    /// <summary>Placeholder so that this namespace exists.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    /// <summary>Placeholder so that this namespace exists.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace FarseerGames.FarseerPhysics.Interfaces
{
    /// <summary>Placeholder so that this namespace exists.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
