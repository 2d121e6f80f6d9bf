using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// Tree node for a folder, carrying its counts and task length.
    /// </summary>
    public interface IFolderViewModel : ITreeViewItemViewModel
    {
        /// <summary>
        /// The Guid of the underlying TalraLio folder
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The Guid of the parent TalraLio folder
        /// </summary>
        Guid ParentId { get; }

        /// <summary>
        /// Null when the folder has no owner.
        /// </summary>
        Guid? OwnerId { get; }

        /// <summary>
        /// The underlying folder of this ViewModel
        /// </summary>
        Folder Folder { get; set; }

        /// <summary>
        /// The tasks count of this folder
        /// </summary>
        int Count { get; set; }

        /// <summary>
        /// The length in milliseconds for the tasks in this folder
        /// </summary>
        long LengthInMilliseconds { get; set; }

        /// <summary>
        /// The length for the tasks in this folder, formatted as "hours:minutes:seconds"
        /// </summary>
        string Length { get; }

        /// <summary>
        /// The type of the folder
        /// </summary>
        TalraLioFolderType FolderType { get; set; }

        /// <summary>
        /// True for a folder that belongs to a user.
        /// </summary>
        bool IsUserFolder { get; set; }

        /// <summary>
        /// Called when the folder is about to be selected
        /// </summary>
        void Select();

        /// <summary>
        /// Lets the tree mark a folder that holds failed tasks.
        /// </summary>
        bool FolderContainsErrors { get; set; }

        /// <summary>
        /// Whether tasks dropped on this folder are accepted.
        /// </summary>
        bool CanDrop { get; }

        bool CanEdit { get; }

        /// <summary>
        /// Copies the given tasks into this folder.
        /// </summary>
        void CopyTasks(List<Task> tasks);

        /// <summary>
        /// Hides the base IsExpanded so the folder can handle expansion itself.
        /// </summary>
        new bool IsExpanded { get; set; }
    }
}
