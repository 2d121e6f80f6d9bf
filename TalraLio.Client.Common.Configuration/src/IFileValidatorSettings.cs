namespace TalraLio.Client.Common.Configuration
{
    public interface IFileValidatorSettings
    {
        /// <summary>
        ///     How large of a file (in bytes) should be let to be uploaded
        ///     This should be converted from the MaxFileUploadSizeMB config setting - when this value is asked
        /// </summary>
        long MaximumAcceptedFileSize { get; }

        /// <summary>
        /// Maximum number of files accepted in one upload.
        /// </summary>
        int MaximumAcceptedFileCount { get; }
    }
}
