using System;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Works out local storage paths for the file worker.
    /// </summary>
    internal interface IFileWorkerPathManager
    {
        /// <summary>
        /// Provides the location that a specified file should be temporarily stored on the local file system
        /// </summary>
        /// <param name="userName">The user name for whom the file is being stored</param>
        /// <param name="id">The id of the file to store</param>
        /// <param name="version">The version to name the file with</param>
        /// <returns>The absolute path to where the file is downloaded</returns>
        string GetFilepath(string userName, Guid id, short version);
        /// <summary>
        /// Builds an absolute path for an auxiliary file from the user name and file name.
        /// </summary>
        string GetAbsoluteAuxFilePath(string userName, string filename);
        /// <summary>
        /// The argument order is path then id, the reverse of IFileWorker.UpdateFilePath.
        /// </summary>
        void UpdateFilePath(string filePath, Guid fileId);
    }
}
