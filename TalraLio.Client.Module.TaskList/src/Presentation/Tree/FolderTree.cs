/*
 * Keeps a folder structure and an observable view-model tree in step. Incoming folders are first
 * written into the structure; the generator then rebuilds the existing observable tree from it.
 * Add, Update, Remove, count updates and Regenerate run through the application dispatcher
 * wrapper, and tree and structure work takes a single lock. Callers can batch changes with a
 * regeneration context: each change only flags the context, and Commit runs one Regenerate.
 */
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.ViewModel;
using System.Linq;
using Folder = TalraLio.Client.API.Model.Folder;
using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public class FolderTree : BindableBase, IFolderTree, IRegeneration
    {
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
        private readonly IObservableFolderTreeGenerator _treeGenerator;
        private readonly IFolderStructure _structure;
        private readonly ITreeViewItemStateCache _treeViewItemStateCache;

        private IObservableFolderTree _observableTree;
        /// <summary>
        /// Guards both the structure and the observable tree; nearly every reader and writer in
        /// this class takes it.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Passes the visible folder that is selected after the rebuild, or null when no folder is
        /// selected.
        /// </summary>
        public event Action<IFolderViewModel> FolderUpdateComplete; 
        public event Action FolderUpdateStarted;

        public FolderTree(IApplicationDispatcherWrapper applicationDispatcherWrapper, IObservableFolderTree observableTree,
            IFolderStructure structure, IObservableFolderTreeGenerator treeGenerator, ITreeViewItemStateCache treeViewItemStateCache)
        {
            _applicationDispatcherWrapper = applicationDispatcherWrapper;
            _observableTree = observableTree;
            _structure = structure;
            _treeGenerator = treeGenerator;
            _treeViewItemStateCache = treeViewItemStateCache;
        }

        public IObservableFolderTree ObservableTree
        {
            get { return _observableTree; }
            private set
            {
                _observableTree = value;
                OnPropertyChanged(() => ObservableTree);
            }                
        }        

        /// <summary>
        /// Unlike the other mutators, this is not dispatched, so it runs on the caller's thread.
        /// The structure is repopulated before the tree is rebuilt from it.
        /// </summary>
        public void GenerateTreeStructure(IEnumerable<Folder> folders)
        {
            lock (_lock)
            {
                _structure.Populate(folders);
                DetachAndRefreshTree();
            }
        }

        /// <summary>
        /// Callers hold _lock when they call this. ObservableTree is published as null, the
        /// detached instance is regenerated, and then the same instance is published again.
        /// PropertyChanged therefore fires twice, so bindings see a change even though the
        /// reference is unchanged.
        /// </summary>
        private void DetachAndRefreshTree()
        {
            FolderUpdateStarted?.Invoke();

            var detachedTree = _observableTree;
            ObservableTree = null;

            _treeGenerator.Regenerate(detachedTree, _structure);

            // Read before the tree is reattached. SingleOrDefault throws if more than one visible
            // folder is selected.
            var selectedItem = detachedTree.FindVisibleFolders().SingleOrDefault(x => x.IsSelected);
            ObservableTree = detachedTree;

            FolderUpdateComplete?.Invoke(selectedItem);
        }

        public void Regenerate()
        {
            _applicationDispatcherWrapper.Invoke(() =>
            {
                lock (_lock)
                {
                    DetachAndRefreshTree();
                }
            });
        }

        /// <summary>
        /// Create a context, pass it to several Add, Update or Remove calls, then Commit it so the
        /// tree is rebuilt once.
        /// </summary>
        public IRegenerationContext CreateRegenerationContext()
        {
            return new RegenerationContext(this);
        }

        public void Update(Folder folder, IRegenerationContext context = null)
        {
            _applicationDispatcherWrapper.Invoke(() => UpdateInternal(folder, context));
        }
        
        public void Add(Folder folder, IRegenerationContext context = null)
        {
            _applicationDispatcherWrapper.Invoke(() => AddInternal(folder, context));
        }

        public void Remove(Guid folderGuid, IRegenerationContext context = null)
        {
            _applicationDispatcherWrapper.Invoke(() => RemoveInternal(folderGuid, context));
        }

        public void UpdateCount(API.Model.FolderCount folderCounts, Guid folderGuid)
        {
            // Null counts return before anything is queued on the dispatcher. An unknown folder id
            // is also a no-op.
            if (folderCounts == null) return;

            _applicationDispatcherWrapper.Invoke(() =>
            {
                lock (_lock)
                {
                    var folder = _observableTree.FindById(folderGuid);
                    if (folder != null)
                    {
                        folder.Count = folderCounts.Count;
                        // Stored as Duration times 100 in long arithmetic; for example, a Duration
                        // of 25 becomes 2500.
                        folder.LengthInMilliseconds = folderCounts.Duration * 100L;
                        folder.FolderContainsErrors = folderCounts.HasErrors;
                    }
                }
            });            
        }

        public ICollection<IFolderViewModel> VisibleFolders
        {
            get
            {
                // The lock covers only building the collection; callers use the result after the
                // lock is released.
                lock (_lock)
                {
                    return _observableTree.FindVisibleFolders();
                }
            }
        }

        public IFolderViewModel GetFolder(Guid folderId)
        {
            lock (_lock)
            {
                return _observableTree.FindById(folderId);
            }
        }

        /// <summary>
        /// An unknown id falls through to AddInternal. A rebuild is needed when the parent changed,
        /// when visibility differs from the view model, or when the tree cannot apply the update in
        /// place.
        /// </summary>
        private void UpdateInternal(Folder folder, IRegenerationContext context)
        { 
            lock (_lock)
            {
                var existing = _structure.Get(folder.Id);
                if (existing != null)
                {
                    var folderViewModel = _observableTree.FindById(folder.Id);
                    var needsRegeneration = false;

                    if (folder.ParentId != existing.ParentId)
                    {
                        _structure.MoveToParent(folder.ParentId, existing);
                        needsRegeneration = true;
                    }

                    if (!folder.Visible)
                    {
                        folder.IsExpanded =
                            true; // if hidden set to expanded so children are shown and user can unhide
                    }

                    // The node now holds the incoming Folder, so later structure reads see its
                    // values, including the forced IsExpanded.
                    existing.Folder = folder;

                    if (folderViewModel != null)
                    {
                        needsRegeneration = needsRegeneration || (folderViewModel.Visible != folder.Visible);
                    }

                    // UpdateFolder is evaluated first, so the in-place update is still attempted
                    // when a rebuild is already required.
                    if (!_observableTree.UpdateFolder(folder) || needsRegeneration)
                    {
                        if (context == null)
                        {
                            DetachAndRefreshTree();
                            return;
                        }
                        context.ChangeDetected();
                    }
                    return;
                }
            }
            // Runs after the lock is released. AddInternal takes the lock again, and because the
            // id is still absent it creates the folder.
            AddInternal(folder, context);
        }

        /// <summary>
        /// Creates the folder only when its id is absent. An existing id is handed to
        /// UpdateInternal outside the lock.
        /// </summary>
        private void AddInternal(Folder folder, IRegenerationContext context)
        {
            lock (_lock)
            {
                var existing = _structure.Get(folder.Id);

                if (existing == null)
                {
                    _structure.Create(folder);

                    if (context == null)
                    {
                        DetachAndRefreshTree();
                        return;
                    }
                    context.ChangeDetected();
                    return;
                }
            }
            UpdateInternal(folder, context);
        }

        /// <summary>
        /// The tree is refreshed, or the context flagged, even when the id was not found.
        /// </summary>
        private void RemoveInternal(Guid folderGuid, IRegenerationContext context)
        {
            lock(_lock)
            {
                var folderNode = _structure.Get(folderGuid);
                if (folderNode != null)
                {
                    _structure.Delete(folderNode);
                }

                if (context == null)
                {
                    DetachAndRefreshTree();
                    return;
                }
                context.ChangeDetected();
            }
        }

        /// <summary>
        /// Shows whole hours, and shows seconds only for spans under an hour. For 1h30m15s,
        /// subtracting 30 minutes leaves about 1.004 hours, which prints as "1h ", then "30m "
        /// follows and seconds are dropped, giving "1h 30m ". A 45s span gives "45s", and a zero
        /// span gives an empty string.
        /// </summary>
        private string GetFormattedLength(TimeSpan span)
        {
            return
                $"{(Math.Floor(span.TotalHours) > 0 ? $"{span.Subtract(TimeSpan.FromMinutes(span.Minutes)).TotalHours:0}h " : string.Empty)}" +
                $"{(Math.Floor(span.TotalMinutes) > 0 ? $"{span.Minutes:0}m " : string.Empty)}" +
                $"{(Math.Floor(span.TotalSeconds) > 0 && Math.Floor(span.TotalHours) <= 0 ? $"{span.Seconds:0}s" : string.Empty)}";
        }

        public void SuspendUpdates()
        {
            _treeViewItemStateCache.SuspendUpdates();
        }

        public void ResumeUpdates()
        {
            _treeViewItemStateCache.ResumeUpdates();
        }
    }

    public class RegenerationContext : IRegenerationContext
    {
        private readonly IRegeneration _regeneration;
        private bool _regenerationRequired;

        public RegenerationContext(IRegeneration regeneration)
        {
            _regeneration = regeneration;
        }

        public void ChangeDetected()
        {
            _regenerationRequired = true;
        }

        /// <summary>
        /// Returns true only when a change was flagged and a regeneration target exists. The flag
        /// is then cleared, so a repeated Commit with no new changes returns false.
        /// </summary>
        public bool Commit()
        {
            if (_regenerationRequired && _regeneration != null)
            {
                _regeneration.Regenerate();
                _regenerationRequired = false;
                return true;
            }
            return false;
        }
    }
}
