/*
 * Keeps every folder view model in a private list but exposes only root folders, those with no
 * connected parent, as the observable collection a tree binds to. An insert looks up the parent by
 * ParentId and links the item to it. It then adopts any stored folders that name the item as their
 * parent, taking them out of the root list, and places a new root at a sorted index. A removal
 * unlinks the folder from its parent and clears the parent link of its children. PauseUpdates and
 * ResumeUpdates bracket batch changes: events are held back, then a single Reset is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public class ObservableFolderTree : ObservableCollection<IFolderViewModel>, IObservableFolderTree
    {
        readonly ITreeViewItemViewModelFactory _treeViewItemViewModelFactory;
        /// <summary>
        /// Holds every folder, nested ones as well as roots, while the base collection holds only
        /// roots. FindById searches this list, so a folder has to be stored here before it can be
        /// found as a parent.
        /// </summary>
        readonly ICollection<IFolderViewModel> _internalCollection = new Collection<IFolderViewModel>();
        /// <summary>
        /// While true, OnCollectionChanged drops events; PauseUpdates sets it and ResumeUpdates
        /// clears it.
        /// </summary>
        bool _suppressNotification;

        public ObservableFolderTree(ITreeViewItemViewModelFactory treeViewItemViewModelFactory)
        {
            _treeViewItemViewModelFactory = treeViewItemViewModelFactory;
        }

        /// <summary>
        /// The factory builds the view model with the parent already found by ParentId. The item is
        /// then stored without the Children linking that InsertItem does, and it becomes a root
        /// only if its resulting Parent is null.
        /// </summary>
        public IFolderViewModel AddFolder(Folder folder)
        {
            var parent = FindById(folder.ParentId);
            var folderModel = _treeViewItemViewModelFactory.CreateForFolder(folder, parent);

            InsertItemInternal(folderModel);

            return folderModel;
        }

        /// <summary>
        /// Runs for Add and Insert on the collection. The requested index is ignored because roots
        /// are placed by GetInsertionIndex, and items that have a parent never enter the root list.
        /// </summary>
        protected override void InsertItem(int index, IFolderViewModel item)
        {
            var parent = FindById(item.ParentId);
            ConnectItemToParent(item, parent);

            InsertItemInternal(item);
        }

        private void InsertItemInternal(IFolderViewModel item)
        {
            ConnectItemToChildren(item);

            _internalCollection.Add(item);

            // Only parentless folders appear at the top level; nested folders are reached through
            // their parent's Children.
            if (item.Parent == null)
                base.InsertItem(GetInsertionIndex(item), item);
        }

        /// <summary>
        /// Local folders, whose ParentId equals PelriRo.Folders.Local, form a block at the start of
        /// the root list, and non-local folders follow it.
        /// </summary>
        private int GetInsertionIndex(IFolderViewModel item)
        {
            var isLocalFolder = IsLocalFolder(item);

            IFolderViewModel insertAfter;
            // Scan and import-request inboxes go straight after a visible import-request inbox, or
            // else after the inbox, regardless of Order.
            if (item.Folder.FolderType == TalraLioFolderType.ScanInbox
                || item.Folder.FolderType == TalraLioFolderType.ImportRequestInbox)
            {
                insertAfter =
                    this.FirstOrDefault(x => x.FolderType == TalraLioFolderType.ImportRequestInbox && x.Visible)
                    ?? this.FirstOrDefault(x => x.FolderType == TalraLioFolderType.Inbox);
            }
            else
            {
                // Picks the last root of the same group that sorts at or before the item, by Order
                // and then by current-culture name. Example: with roots (1,"X") and (3,"B"),
                // inserting (3,"A") matches only X and lands at index 1, before B. Inserting
                // (3,"C") matches both and lands at index 2.
                insertAfter = this.Where(x => isLocalFolder == IsLocalFolder(x))
                    .LastOrDefault(x => x.Order < item.Order
                                        || x.Order == item.Order
                                        && string.Compare(x.Name, item.Name, StringComparison.CurrentCulture) <= 0);
            }

            if (insertAfter != null)
                return IndexOf(insertAfter) + 1;
            // With no predecessor, a non-local folder goes before the first non-local root, or at
            // the end if there is none. A local folder goes to index 0.
            if (!isLocalFolder)
                return IndexOfFirstNonLocalFolder();
            return 0;
        }

        private int IndexOfFirstNonLocalFolder()
        {
            var firstNonLocalItem = this.FirstOrDefault(x => !IsLocalFolder(x));
            return firstNonLocalItem != null ? IndexOf(firstNonLocalItem) : Items.Count;
        }

        private bool IsLocalFolder(IFolderViewModel item)
        {
            return item.ParentId == PelriRo.Folders.Local;
        }

        /// <summary>
        /// Adopts folders stored before their parent. Each folder whose ParentId matches gets its
        /// parent set, in Order sequence, and is taken out of the root list if it was shown there.
        /// </summary>
        private void ConnectItemToChildren(IFolderViewModel folderViewModel)
        {
            var children = _internalCollection.Where(x => x.ParentId == folderViewModel.Id).OrderBy(x => x.Order);

            foreach (var child in children)
            {
                child.SetParent(folderViewModel);

                if (Contains(child))
                {
                    // base.RemoveItem bypasses the override, so the child keeps its links and its
                    // entry in the internal list.
                    base.RemoveItem(IndexOf(child));
                }
            }
        }

        /// <summary>
        /// SetParent is called only when the parent differs, and the item is added to Children only
        /// when absent, so repeated inserts do not duplicate it.
        /// </summary>
        private static void ConnectItemToParent(IFolderViewModel item, IFolderViewModel parent)
        {
            if (parent != item.Parent)
            {
                item.SetParent(parent);
            }

            if (item.Parent != null && !item.Parent.Children.Contains(item))
            {
                item.Parent.Children.AddItem(item);
            }
        }

        public void RemoveFolder(Guid id)
        {
            var folderViewModel = _internalCollection.FirstOrDefault(x => x.Id == id);
            if (folderViewModel != null)
            {
                // Roots go through RemoveItem so the base collection raises a removal. Nested
                // folders are only unlinked and dropped from the internal list.
                if (Contains(folderViewModel))
                {
                    RemoveItem(IndexOf(folderViewModel));
                }
                else
                {
                    RemoveItemInternal(folderViewModel);
                }

                folderViewModel.SetParent(null);
            }
        }

        /// <summary>
        /// Replaces the Folder data on the existing view model; this method does not re-parent or
        /// re-sort it. Returns false when no stored folder has that id.
        /// </summary>
        public bool UpdateFolder(Folder folder)
        {
            var folderViewModel = _internalCollection.FirstOrDefault(x => x.Id == folder.Id);
            if (folderViewModel != null)
            {
                folderViewModel.Folder = folder;
                return true;
            }

            return false;
        }

        protected override void ClearItems()
        {
            // Copies to an array first, because RemoveFolder removes from _internalCollection and
            // enumerating a collection while it changes throws. Each root's removal raises its own
            // event instead of one Reset.
            var folders = new IFolderViewModel[_internalCollection.Count];
            _internalCollection.CopyTo(folders, 0);

            foreach (var folder in folders)
            {
                RemoveFolder(folder.Id);
            }
        }

        /// <summary>
        /// Unlinks the root from its parent and its children before the base removal raises its
        /// event.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var folder = Items[index];

            if (folder != null)
                RemoveItemInternal(folder);

            base.RemoveItem(index);
        }

        private void RemoveItemInternal(IFolderViewModel folder)
        {
            LeaveParent(folder);
            // Children keep their entries in the internal list and only lose their parent; none of
            // them is moved into the root list here.
            OrphanChildren(folder);

            _internalCollection.Remove(folder);
        }

        private void LeaveParent(IFolderViewModel folder)
        {
            var parent = FindById(folder.ParentId);

            if (parent != null && parent.Children.Contains(folder))
            {
                parent.Children.Remove(folder);
            }
        }

        private void OrphanChildren(IFolderViewModel folder)
        {
            var children = _internalCollection.Where(x => x.ParentId == folder.Id);

            foreach (var child in children)
            {
                child.SetParent(null);
            }
        }

        public IFolderViewModel FindById(Guid id)
        {
            // Guid.Empty stands for no parent, so such folders never get one and stay roots.
            return id == Guid.Empty ? null : _internalCollection.FirstOrDefault(x => x.Id == id);
        }

        public ICollection<IFolderViewModel> FindVisibleFolders()
        {
            return _internalCollection.Where(x => x.Visible).ToList();
        }

        public void PauseUpdates()
        {
            _suppressNotification = true;
        }

        public void ResumeUpdates()
        {
            _suppressNotification = false;
            // One Reset after a batch lets bound views rebuild from the current roots, since
            // changes made while paused were not announced.
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Only collection-changed events are held back; property-changed events for Count and the
        /// indexer still go out.
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotification)
                base.OnCollectionChanged(e);
        }

        public void VerifySelection()
        {
            // SingleOrDefault throws if more than one visible folder is selected or more than one
            // folder is an inbox. With no visible selection, the inbox is selected; without an
            // inbox, the first visible folder in internal-list order is selected. The factory's
            // ClearSelected runs before either is selected.
            var selected = _internalCollection.SingleOrDefault(x => x.IsSelected && x.Visible);
            if (selected == null)
            {
                var inbox = _internalCollection.SingleOrDefault(x => x.FolderType == TalraLioFolderType.Inbox);
                if (inbox != null)
                {
                    _treeViewItemViewModelFactory.ClearSelected();
                    inbox.Select();
                }
                else
                {
                    var firstItem = _internalCollection.FirstOrDefault(x => x.Visible);
                    if (firstItem != null)
                    {
                        _treeViewItemViewModelFactory.ClearSelected();
                        firstItem.Select();
                    }
                }
            }
        }

        /// <summary>
        /// Routes the interface call to ObservableCollection.Move, which raises a Move event unless
        /// updates are paused.
        /// </summary>
        void IObservableFolderTree.Move(int oldIndex, int newIndex)
        {
            Move(oldIndex, newIndex);
        }
    }
}
