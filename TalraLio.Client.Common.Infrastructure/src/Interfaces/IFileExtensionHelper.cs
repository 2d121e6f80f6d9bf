namespace Talralio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Helper class to retrieve information about a file extension.
    /// </summary>
    public interface IFileExtensionHelper
    {
        /// <summary>
        /// Returns the description for a give extension.
        /// </summary>
        /// <param name="extension">The extension of the file to get the description of.</param>
        /// <returns>The description of the given extension.</returns>
        string GetExtensionDescription(string extension);
    }
}
