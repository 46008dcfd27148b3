namespace Kapow
{
    /// <summary>
    /// An object kept in a pool and re-armed for another use.
    /// </summary>
    public interface IReusable
    {
        /// <summary>
        /// True while the object is back in its pool.
        /// </summary>
        bool IsDisposed { get; set; }

        /// <summary>
        /// Prepares the object for its next use.
        /// </summary>
        void ResetForUse();
    }
}
