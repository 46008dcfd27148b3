// Stand-in for XNA GamerServices' MessageBoxIcon (Xbox LIVE services), which does not exist on the PC.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon of a Guide message box.
    /// </summary>
    public enum MessageBoxIcon
    {
        Error,
    }
}
