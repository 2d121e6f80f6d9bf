/*
 * A list of folder view models that raises collection and property change events, with Guid
 * lookup, add, update and remove by folder, index moves, a selection check, and updates that can
 * be paused.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public interface IObservableFolderTree : IList<IFolderViewModel>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        IFolderViewModel AddFolder(Folder folder);
        void RemoveFolder(Guid id);
        bool UpdateFolder(Folder folder);
        IFolderViewModel FindById(Guid id);
        ICollection<IFolderViewModel> FindVisibleFolders();
        void VerifySelection();
        void Move(int oldIndex, int newIndex);

        void ResumeUpdates();
        void PauseUpdates();
    }
}
