// Stand-in for EasyStorage's SaveDeviceEventArgs and SaveDeviceEventResponse (the Xbox 360
// save-device library).
using System;

namespace EasyStorage
{
    /// <summary>
    /// What the device does after its selector was cancelled or it was disconnected.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        /// <summary>
        /// Go on without a device.
        /// </summary>
        Nothing,

        /// <summary>
        /// Make the player choose a device again.
        /// </summary>
        Force,
    }

    /// <summary>
    /// Sent with DeviceSelectorCanceled and DeviceDisconnected; handlers set Response.
    /// </summary>
    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }
}
