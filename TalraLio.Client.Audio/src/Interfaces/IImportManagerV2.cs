namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// The import flow: select a file, copy it to the working directory, and later delete that copy
    /// with DeleteWorkingDirectoryFile.
    /// </summary>
    public interface IImportManagerV2
    {
        /// <summary>
        /// Opens a file dialog and allows the user to select a supported file to import.
        /// </summary>
        string SelectFileForImport();

        /// <summary>
        /// Imports audio from the specified file, when a user selects a file via the import ribbon.
        /// This makes a temporary copy in the WorkingDirectory.
        /// </summary>
        /// <param name="filePath">The file path to import from</param>
        /// <returns>The temporary copy for ingesting into the TalraLio platform.</returns>
        ImportAudioResult ImportAudio(string filePath);

        /// <summary>
        /// Removes a copy returned by ImportAudio once it is no longer needed.
        /// </summary>
        void DeleteWorkingDirectoryFile(string workingDirectoryFilePath);
    }
}
