/*
 * Holds one dictation's display title, device file path, temporary file path and downloaded flag.
 */
namespace TalraLio.Devices.Olympus.Sync
{
    public class DeviceSyncFileDetails
    {
        public string DictationTitle { get; set; }

        public string TemporaryFilename { get; set; }

        public string Filename { get; set; }

        public bool IsDownloaded { get; set; }
    }
}
