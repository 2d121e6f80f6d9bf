/*
 * Read-only limits on accepted file size and file count.
 */
namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public interface IFileValidatorSettings
    {
        long MaximumAcceptedFileSize { get; }
        int MaximumAcceptedFileCount { get; }
    }
}
