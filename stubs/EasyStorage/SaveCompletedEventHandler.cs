// Stand-in for EasyStorage's SaveCompletedEventHandler and FileActionCompletedEventArgs (the Xbox 360
// save-device library).
using System;

namespace EasyStorage
{
    /// <summary>
    /// Handles IAsyncSaveDevice.SaveCompleted.
    /// </summary>
    public delegate void SaveCompletedEventHandler(object sender, FileActionCompletedEventArgs args);

    /// <summary>
    /// Sent with SaveCompleted once the file is written.
    /// </summary>
    public class FileActionCompletedEventArgs : EventArgs
    {
    }
}
