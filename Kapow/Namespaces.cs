// The game imports these namespaces (Levels/Fires.cs, GameLevel.cs, Enemies/FirstBoss.cs) but
// uses no type from them; each holds one empty type so that its using directive compiles.

namespace Kapow.AI
{
    // Makes the namespace Kapow.AI exist for the game's using directive.
    internal static class AINamespace
    {
    }
}

namespace Kapow.AIClasses
{
    // Makes the namespace Kapow.AIClasses exist for the game's using directive.
    internal static class AIClassesNamespace
    {
    }
}

namespace Kapow.Transitions
{
    // Makes the namespace Kapow.Transitions exist for the game's using directive.
    internal static class TransitionsNamespace
    {
    }
}
