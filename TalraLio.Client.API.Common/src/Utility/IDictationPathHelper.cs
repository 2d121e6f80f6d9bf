/*
 * Builds the per-user paths for dictation, auxiliary and working files, makes file names from an
 * extension, and deletes files.
 */
namespace TalraLio.Client.API.Common.Utility
{
    internal interface IDictationPathHelper : IPathHelper, IFileVersionIncrementer
    {
        string GetDictationFilePath(string userName);
        string GetAuxiliaryFilePath(string userName, string fileName);
        string GetWorkingDirectoryPath(string userName);
        string BuildFileName(string fileExtension);
        void DeleteFile(string path, bool isPathAbsolute);
    }
}
