using System;

namespace TalraLio.Core
{
    /// <summary>
    /// All is 3, both bits set, which is exactly DepartmentalFoldersAndCounts | FolderContents.
    /// </summary>
    [Flags]
    public enum RequiredData
    {
        DepartmentalFoldersAndCounts = 1,
        FolderContents = 2,

        /// <summary>
        /// Includes <see cref="FolderContents"/> and <see cref="DepartmentalFoldersAndCounts"/>
        /// </summary>
        All = 3
    }
}
