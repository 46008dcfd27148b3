// Stand-in for EasyStorage's IAsyncSaveDevice (the Xbox 360 save-device library built on XNA's
// Storage API, which MonoGame lacks).
namespace EasyStorage
{
    /// <summary>
    /// A storage device holding files in named containers.
    /// </summary>
    public interface IAsyncSaveDevice
    {
        /// <summary>
        /// Raised after SaveAsync has written its file.
        /// </summary>
        event SaveCompletedEventHandler SaveCompleted;

        /// <summary>
        /// Whether the device can be read and written.
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// Creates or replaces the file and lets saveAction write it.
        /// </summary>
        void SaveAsync(string containerName, string fileName, FileAction saveAction);

        /// <summary>
        /// Opens the file and lets loadAction read it before returning.
        /// </summary>
        void Load(string containerName, string fileName, FileAction loadAction);

        bool FileExists(string containerName, string fileName);

        void Delete(string containerName, string fileName);
    }
}
