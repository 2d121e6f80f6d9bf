/*
 * Reads the MaxFileUploadSizeMB setting once, at construction, and turns it into a byte limit
 * capped at 100 MB; the file-count limit is fixed at 200.
 */
namespace TalraLio.Client.Common.Configuration
{
    public class FileValidatorSettings : IFileValidatorSettings
    {
        public const int DefaultMaximumAcceptedFileCount = 200;
        private const long DefaultMaxFileSize = 104857600; // 100MB
        private const long DefaultMaxFileSizeMb = 100;
        private readonly long _maximumAcceptedFileSize;

        public FileValidatorSettings(IConfigEditor configEditor)
        {
            var maxFileUploadSizeSetting = configEditor.GetAppSetting("MaxFileUploadSizeMB");

            // A setting that is empty or not a whole number falls back to 104857600 bytes.
            if (maxFileUploadSizeSetting != null && long.TryParse(maxFileUploadSizeSetting, out var maxFileUploadSizeMB))
            {
                _maximumAcceptedFileSize = MegabyteToByte(maxFileUploadSizeMB);
            }
            else
            {
                _maximumAcceptedFileSize = DefaultMaxFileSize;
            }
        }

        public long MaximumAcceptedFileSize => _maximumAcceptedFileSize;

        public int MaximumAcceptedFileCount => DefaultMaximumAcceptedFileCount;

        /// <summary>
        /// Values above 100 return the 100 MB cap in bytes: 50 gives 52428800, while 500 gives
        /// 104857600. Zero and negative values are not raised to any minimum, so 0 gives 0.
        /// </summary>
        private static long MegabyteToByte(long mb)
        {
            if (mb > DefaultMaxFileSizeMb)
            {
                return DefaultMaxFileSize;
            }

            return mb * 1024 * 1024;
        }
    }
}
