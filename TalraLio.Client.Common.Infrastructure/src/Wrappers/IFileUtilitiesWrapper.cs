namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    /// <summary>
    /// Utilities for manipulating files.
    /// </summary>
    public interface IFileUtilitiesWrapper
    {
        /// <summary>
        /// Replaces illegal characters with _ inside the filename.
        /// </summary>
        /// <param name="fileName">The filename.</param>
        /// <returns>The sanitised filename.</returns>
        string ReplaceIllegalFileNameCharacters(string fileName);
    }
}
