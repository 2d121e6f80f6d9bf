using System;

namespace TalraLio.Client.Module.Devices.Helpers
{
    /// <summary>
    /// Device sync event arguments instance.
    /// </summary>
    public class DeviceSyncNewDictationsAvailableEventArgs : EventArgs
    {
        /// <summary>
        /// Count reported by the device; passed unchanged to StartSync.
        /// </summary>
        public int DictationCount { get; set; }
    }

    /// <summary>
    /// Device sync finished event arguments instance.
    /// </summary>
    public class DeviceSyncFinishedEventArgs : EventArgs
    {
        public bool Success { get; set; }
    }

    /// <summary>
    /// Device sync dictation ready event arguments instance.
    /// </summary>
    public class DeviceSyncDictationReadyEventArgs : EventArgs
    {
        public string ImportedFilename { get; set; }
        public string OriginalFilename { get; set; }
        /// <summary>
        /// Length is kept as text, as supplied by the device layer.
        /// </summary>
        public string Length { get; set; }
        public int Index { get; set; }
    }

    /// <summary>
    /// Device sync show message event arguments instance.
    /// </summary>
    public class DeviceSyncShowMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        /// <summary>
        /// Type is a raw integer; this module does not read it when building notifications.
        /// </summary>
        public int Type { get; set; }
    }

    /// <summary>
    /// Device sync progress event arguments instance.
    /// </summary>
    public class DeviceSyncProgressEventArgs : EventArgs
    {
        public int Index { get; set; }
        public int Percentage { get; set; }
        public TalraLio.Client.Module.Devices.Model.SyncProgressType Type { get; set; }
    }
}
