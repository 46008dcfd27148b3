namespace Kapow.Kapow2D.UI
{
    /// <summary>
    /// NinjaPlayer.cs imports Kapow.Kapow2D.UI but uses nothing from it; a namespace exists only
    /// while it holds a type, so this empty one keeps that using compiling.
    /// </summary>
    internal static class UINamespace
    {
    }
}
