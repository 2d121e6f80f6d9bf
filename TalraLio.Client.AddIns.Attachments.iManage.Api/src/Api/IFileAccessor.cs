namespace TalraLio.Client.AddIns.Attachments.iManage.Api
{
    using System;
    using System.IO;

    /// <summary>
    /// Contains the interface required to access files
    /// </summary>
    public interface IFileAccessor
    {
        /// <summary>
        /// Determines whether or not a file exists at the path specified
        /// </summary>
        /// <param name="path">The path to look for the file at</param>
        /// <returns>True if the file exists, false otherwise</returns>
        bool Exists(string path);

        /// <summary>
        /// Deletes the file at the path specified. Swallows the exception if the file is in use.
        /// </summary>
        /// <param name="path">The path to delete the file at</param>
        void Delete(string path);

        /// <summary>
        /// Gets the temporary path on the system
        /// </summary>
        /// <returns>The path</returns>
        string GetTempPath();

        /// <summary>
        /// Creates a new file for the purpose of reading
        /// </summary>
        /// <param name="path">The path to create the file at</param>
        /// <returns>THe <see cref="FileStream"/> being generated.</returns>
        /// <exception cref="IOException">Thrown if the file already exists, or if the file is in use.</exception>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="path"/> is null or empty space</exception>
        FileStream Create(string path);

        /// <summary>
        /// Creates a file at the specified location
        /// </summary>
        /// <param name="path">The path to create the file</param>
        /// <returns>A Stream written to the file.</returns>
        Stream CreateFile(string path);
    }
}
