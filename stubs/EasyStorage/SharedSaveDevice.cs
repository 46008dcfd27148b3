// Stand-in for EasyStorage's SharedSaveDevice (the Xbox 360 save-device library built on XNA's
// Storage API, which MonoGame lacks): a working replacement keeping files in the user's local
// application-data folder.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// The PC's one storage device, ready from the start. Each container is a folder under the
    /// local application-data folder ($XDG_DATA_HOME or ~/.local/share on Linux); files are really
    /// written, read and deleted there.
    /// </summary>
    public sealed class SharedSaveDevice : IGameComponent, IAsyncSaveDevice
    {
        /// <summary>
        /// Never raised: the PC has no device selector to cancel.
        /// </summary>
#pragma warning disable 0067
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Never raised: the PC's one device cannot be disconnected.
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;
#pragma warning restore 0067

        public event SaveCompletedEventHandler SaveCompleted;

        /// <summary>
        /// Always true: the one device needs no choosing.
        /// </summary>
        public bool IsReady
        {
            get { return true; }
        }

        /// <summary>
        /// Nothing to set up: the device is ready from the start.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Nothing to ask: there is only one device, and it is already chosen.
        /// </summary>
        public void PromptForDevice()
        {
        }

        /// <summary>
        /// Writes the file at once (creating its container folder), then raises SaveCompleted.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            Directory.CreateDirectory(ContainerPath(containerName));

            using (FileStream stream = new FileStream(FilePath(containerName, fileName), FileMode.Create, FileAccess.Write))
            {
                saveAction(stream);
            }

            if (SaveCompleted != null)
            {
                SaveCompleted(this, new FileActionCompletedEventArgs());
            }
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = new FileStream(FilePath(containerName, fileName), FileMode.Open, FileAccess.Read))
            {
                loadAction(stream);
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(FilePath(containerName, fileName));
        }

        public void Delete(string containerName, string fileName)
        {
            File.Delete(FilePath(containerName, fileName));
        }

        private static string ContainerPath(string containerName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.DoNotVerify), containerName);
        }

        private static string FilePath(string containerName, string fileName)
        {
            return Path.Combine(ContainerPath(containerName), fileName);
        }
    }
}
