/*
 * A folder tree built from folder models; it exposes an observable tree and the visible folders,
 * applies single-folder add, update, remove and count changes, and announces updates through
 * events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public interface IFolderTree
    {
        IObservableFolderTree ObservableTree { get; }
        ICollection<IFolderViewModel> VisibleFolders { get; }

        IFolderViewModel GetFolder(Guid folderId);
        void GenerateTreeStructure(IEnumerable<Folder> folders);

        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each change can take a context from CreateRegenerationContext and defaults to null, so
        /// several changes can be passed the same context.
        /// </summary>
        void Update(Folder folder, IRegenerationContext context = null);
        void Add(Folder folder, IRegenerationContext context = null);
        void Remove(Guid folderGuid, IRegenerationContext context = null);
        void UpdateCount(FolderCount folderCounts, Guid folderGuid);

        IRegenerationContext CreateRegenerationContext();

        event Action<IFolderViewModel> FolderUpdateComplete;
        event Action FolderUpdateStarted;

        void SuspendUpdates();
        void ResumeUpdates();
    }
}
