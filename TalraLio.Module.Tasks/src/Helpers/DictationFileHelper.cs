/*
 * Keeps a working copy of a dictation file in a "temp" folder next to the original and moves edits
 * back. CreateTemporaryDictationFile copies the original into that folder under the same file
 * name. SaveDraftDictationFile copies the temp copy back over the original and then deletes it.
 * ReplaceTempDictationFile overwrites the temp copy with another file. Deletion happens only for
 * files whose containing folder is named "temp".
 */
using TalraLio.Client.API.Common.Wrappers;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Module.Tasks.Helpers
{
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Legacy code.")]
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Legacy code.")]
    public class DictationFileHelper : IDictationFileHelper
    {
        private readonly IFileAccessor _fileAccessor;
        private readonly IDirectoryWrapper _directoryWrapper;
        private const string TempDirectoryName = "temp";

        public DictationFileHelper(
            IDirectoryWrapper directoryWrapper,
            IFileAccessor fileAccessor)
        {
            _directoryWrapper = directoryWrapper;
            _fileAccessor = fileAccessor;
        }

        public string CreateTemporaryDictationFile(string originalDictationPath)
        {
            // The temp folder is built from the string form of the original's parent. If that
            // parent is C:\d, the folder is C:\d\temp.
            var dictationDirectory = Path.Combine(_directoryWrapper.GetParent(originalDictationPath).ToString(), TempDirectoryName);
            if (!_directoryWrapper.Exists(dictationDirectory))
            {
                _directoryWrapper.CreateDirectory(dictationDirectory);
            }

            var dictationName = _fileAccessor.GetFileName(originalDictationPath);
            var dictationNewPath = Path.Combine(dictationDirectory, dictationName);

            // Overwriting replaces a copy left behind by an earlier session instead of failing.
            _fileAccessor.Copy(originalDictationPath, dictationNewPath, overwrite: true);
            return dictationNewPath;
        }

        public void SaveDraftDictationFile(string tempFilePath, string originalFilePath)
        {
            // If the temp copy is missing, nothing happens and the original is left unchanged.
            if (!_fileAccessor.Exists(tempFilePath))
            {
                return;
            }

            _fileAccessor.Copy(tempFilePath, originalFilePath, overwrite: true);
            DeleteTempDictationFile(tempFilePath);
        }

        public void DeleteTempDictationFile(string filePath)
        {
            if (!_fileAccessor.Exists(filePath))
            {
                return;
            }

            // Parent is the folder that holds the file. The name check is case-sensitive, so a
            // file in "Temp" or anywhere else is never deleted, including the original dictation.
            var directory = new DirectoryInfo(filePath);
            if (directory.Parent?.Name == TempDirectoryName)
            {
                _fileAccessor.Delete(filePath);
            }
        }

        public void ReplaceTempDictationFile(string tempFilePath, string newFilePath)
        {
            // The copy runs from newFilePath into tempFilePath; the argument order is reversed
            // relative to the parameter list.
            _fileAccessor.Copy(newFilePath, tempFilePath, overwrite: true);
        }
    }
}
