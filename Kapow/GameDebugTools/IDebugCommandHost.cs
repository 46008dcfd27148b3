namespace Kapow.GameDebugTools
{
    /// <summary>
    /// The console a debug command runs in; passed to every command callback.
    /// </summary>
    public interface IDebugCommandHost
    {
        /// <summary>
        /// Prints a line to the console.
        /// </summary>
        void Echo(string text);
    }
}
