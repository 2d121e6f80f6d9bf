/*
 * Operations for importing an audio file: pick it, check its extension, copy it to a working
 * directory, convert it to Selmeria with length and confidentiality returned through out
 * parameters, and delete the working copy.
 */
using TalraLio.Core;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IImportFIleHelper
    {
        string SelectFileForImport();
        bool ValidateFileType(string filePath, out string extension);
        bool CopyAudioFileToWorkingDirectory(string filePath, out string workingDirectoryFilePath);
        ErrorCode ConvertToSelmeria(string filePath, out string selmeriaFileName, out int dictationLength, out bool confidential);
        void DeleteWorkingDirectoryFile(string filePath);
    }
}
