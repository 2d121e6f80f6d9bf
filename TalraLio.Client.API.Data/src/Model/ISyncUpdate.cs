using System.Collections.Generic;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents the results of the last synchronisation between the remote and local cached database.
    /// </summary>
    public interface ISyncUpdate
    {
        /// <summary>
        /// A list of created or updated <see cref="Task"/> records.
        /// </summary>
        IReadOnlyCollection<Task> Tasks { get; }

        /// <summary>
        /// A list of created or updated <see cref="Folder"/> records.
        /// </summary>
        IReadOnlyCollection<Folder> Folders { get; }

        /// <summary>
        /// A list of created or updated <see cref="LanguageText"/> records.
        /// </summary>
        IReadOnlyCollection<LanguageText> LanguagesText { get; }

        /// <summary>
        /// A list of created or updated <see cref="FolderObject"/> records.
        /// </summary>
        IReadOnlyCollection<FolderObject> FolderObjects { get; }

        /// <summary>
        /// A list of created or updated <see cref="Column"/> records.
        /// </summary>
        IReadOnlyCollection<Column> Columns { get; }

        /// <summary>
        /// A list of created or updated <see cref="UserRight"/> records.
        /// </summary>
        IReadOnlyCollection<UserRight> UserRights { get; }

        /// <summary>
        /// A list of created or updated <see cref="Priority"/> records.
        /// </summary>
        IReadOnlyCollection<Priority> Priorities { get; }

        /// <summary>
        /// A list of created or updated <see cref="Workflow"/> records.
        /// </summary>
        IReadOnlyCollection<Workflow> Workflows { get; }

        /// <summary>
        /// The last synchronisation timestamps of each entity.
        /// </summary>
        SyncTimestamps Timestamps { get; }
    }
}
