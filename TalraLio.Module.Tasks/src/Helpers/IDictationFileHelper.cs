namespace TalraLio.Module.Tasks.Helpers
{
    public interface IDictationFileHelper
    {
        /// <summary>
        /// Creates a temporary copy of the original dictation file in a unique temp path for editing,
        /// keeping the last saved file untouched.
        /// </summary>
        /// <returns>Full path to the temporary file.</returns>
        string CreateTemporaryDictationFile(string originalDictationPath);

        /// <summary>
        /// Saves changes from the temp file to the original path for a new or existing draft file.
        /// </summary>
        void SaveDraftDictationFile(string tempFilePath, string originalFilePath);

        /// <summary>Removes the temp file.</summary>
        void DeleteTempDictationFile(string tempFilePath);
        /// <summary>
        /// Replaces the temp dictation file with the file at newFilePath.
        /// </summary>
        void ReplaceTempDictationFile(string tempFilePath, string newFilePath);
    }
}
