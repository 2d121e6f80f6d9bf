/*
 * Returns a path, changed to a new file version when that is required.
 */
namespace TalraLio.Client.API.Common.Utility
{
    public interface IFileVersionIncrementer
    {
        string IncrementFileIfRequired(string path, string fileExtension = null);
    }
}
