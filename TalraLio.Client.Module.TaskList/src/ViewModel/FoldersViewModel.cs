/*
 * Holds the folder tree of the task list and keeps it in step with the session's folder service.
 * After login it loads every folder on a background thread. It drops Recordings folders and the
 * Local folder itself, orders the rest, builds the tree under a lock shared with the binding
 * engine, fetches a count for each visible folder, and then subscribes to service events. Add,
 * update and delete events change the tree through one regeneration context per batch and refresh
 * counts. Shutdown unsubscribes and saves changed expanded states. Selection is synchronised
 * between the tree, FolderSelectEvent requests and FolderSelectedEvent, and it is suppressed while
 * the tree regenerates.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.TaskList.Events;
using TalraLio.Client.Module.TaskList.Helpers;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// Top-level view model for the folder pane. TreeDataBeginUpdate and TreeDataEndUpdate bracket
    /// each change made to the tree data.
    /// </summary>
    public class FoldersViewModel : BindableBase, IFoldersViewModel
    {
        private readonly IFolderService _folderService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IFolderTree _folderTree;
        private readonly ILoggerService _loggerService;
        /// <summary>
        /// Shared with the binding engine through EnableCollectionSynchronization. Every change to
        /// the tree structure happens inside this lock so the view never reads a half-changed
        /// collection.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ISession _session;
        private readonly ITelemetryService _telemetryService;
        /// <summary>
        /// True between FolderUpdateStarted and FolderUpdateComplete; while it is set, the
        /// SelectedFolder setter ignores assignments.
        /// </summary>
        private bool _treeUpdating;
        private IFolderViewModel _selectedFolder;


        public event EventHandler TreeDataBeginUpdate;

        public event EventHandler TreeDataEndUpdate;

        public FoldersViewModel(
            ISession session,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            IFolderTree folderTree,
            IBindingOperationWrapper bindingOperationWrapper,
            IUserRelationshipEditorViewModel userRelationshipEditorViewModel,
            IBatchLauncherViewModel batchLauncherViewModel)
        {
            _session = session;
            _folderService = session.GetService<IFolderService>();
            _loggerService = session.GetService<ILoggerService>();
            _eventAggregator = eventAggregator;
            _folderTree = folderTree;
            _telemetryService = session.GetService<ITelemetryService>();

            UserRelationshipEditor = userRelationshipEditorViewModel;
            BatchLauncher = batchLauncherViewModel;

            // Lets the view read ObservableTree safely while background event handlers change it,
            // as long as they hold _lock.
            bindingOperationWrapper.EnableCollectionSynchronization(Folders.ObservableTree, _lock);

            Folders.FolderUpdateComplete += OnFolderUpdateComplete;
            Folders.FolderUpdateStarted += OnFolderUpdateStarted;

            // Login is handled on a background thread, shutdown on the publishing thread, and
            // folder selection requests on the UI thread.
            eventAggregator.GetEvent<LoggedInEvent>().Subscribe(x => OnLogin(), threadOptionProvider.Background);
            eventAggregator.GetEvent<ShuttingDownEvent>().Subscribe(x => OnShuttingDown(), threadOptionProvider.Publisher);
            eventAggregator.GetEvent<FolderSelectEvent>().Subscribe(OnFolderSelect, threadOptionProvider.UserInterface);
        }

        public IUserRelationshipEditorViewModel UserRelationshipEditor { get; }

        public IBatchLauncherViewModel BatchLauncher { get; }

        public IFolderTree Folders => _folderTree;

        /// <summary>
        /// Makes one GetMainCount call per visible folder. A cancelled call is logged and the loop
        /// moves on to the next folder.
        /// </summary>
        private void UpdateCounts()
        {
            foreach (var folder in Folders.VisibleFolders)
            {
                try
                {
                    Folders.UpdateCount(_folderService.GetMainCount(folder.Id), folder.Id);
                }
                catch (System.Threading.Tasks.TaskCanceledException tce)
                {
                    _loggerService.Warn(tce, "Failed to update count, task cancelled due to shutdown.");
                }
            }
        }

        private void UnsubscribeFromUpdates()
        {
            _folderService.FoldersAdded -= FolderServiceOnFolderAdded;
            _folderService.FoldersUpdated -= FolderServiceOnFolderUpdated;
            _folderService.FoldersDeleted -= FolderServiceOnFolderDeleted;
            _folderService.TasksAddedToFolders -= FolderServiceOnTasksAdded;
            _folderService.TasksRemovedFromFolders -= FolderServiceOnTasksRemoved;
        }

        private void RetrieveFolders()
        {
            // A null result leaves the tree and the counts unchanged.
            var allFolders = _folderService.GetAll();
            if (allFolders != null)
            {
                var folders = FilterThenOrder(allFolders).ToList();
                lock (_lock)
                {
                    TreeDataBeginUpdate?.Invoke(this, EventArgs.Empty);
                    // The tree is rebuilt inside the lock, bracketed by the begin and end events.
                    // Counts are fetched after the lock is released.
                    Folders.GenerateTreeStructure(folders);
                    TreeDataEndUpdate?.Invoke(this, EventArgs.Empty);
                }

                UpdateCounts();
            }
        }

        /// <summary>
        /// Only folders whose node reports StateChanged are sent. API errors at this point are
        /// logged instead of thrown, because this runs during shutdown.
        /// </summary>
        private void UpdateFolderExpandedStates()
        {
            var tobeUpdated = Folders.VisibleFolders
                .Where(x => x.StateChanged)
                .Select(folderViewModel => folderViewModel.Folder)
                .ToList();

            if (tobeUpdated.Count > 0)
            {
                try
                {
                    _folderService.UpdateExpandedState(tobeUpdated);
                }
                catch (ApiException ex)
                {
                    _loggerService.Warn(ex,
                        "Failed to update expanded state, due to shutdown.");
                }
            }
        }

        private IEnumerable<Folder> FilterThenOrder(IEnumerable<Folder> allFolders)
        {
            return Order(Filter(allFolders));
        }

        /// <summary>
        /// Removes every Recordings folder and the Local folder itself; the children of Local are
        /// kept.
        /// </summary>
        private static IEnumerable<Folder> Filter(IEnumerable<Folder> collection)
        {
            return collection.Where(x => x.FolderType != NetCommon.TalraLioFolderType.Recordings
                                         && x.Id != NetCommon.PelriRo.Folders.Local);
        }

        /// <summary>
        /// Example: A (parent Local, order 5), B (other parent, order 1) and C (parent Local, order
        /// 2) come out as C, A, B.
        /// </summary>
        private static IEnumerable<Folder> Order(IEnumerable<Folder> collection)
        {
            return collection
                // First folders under the local folder, then all other folders
                .OrderBy(x => x.ParentId == NetCommon.PelriRo.Folders.Local ? 0 : 1)
                // Then in ascending order depending on their position in the tree
                .ThenBy(x => x.Order);
        }

        private void OnLogin()
        {
            // Folders are loaded before the service events are subscribed to.
            RetrieveFolders();

            SubscribeToUpdates();
        }

        private void SubscribeToUpdates()
        {
            _folderService.FoldersAdded += FolderServiceOnFolderAdded;
            _folderService.FoldersUpdated += FolderServiceOnFolderUpdated;
            _folderService.FoldersDeleted += FolderServiceOnFolderDeleted;
            _folderService.TasksAddedToFolders += FolderServiceOnTasksAdded;
            _folderService.TasksRemovedFromFolders += FolderServiceOnTasksRemoved;
        }

        private void OnShuttingDown()
        {
            // Events are unsubscribed before the expanded states are saved, so late service events
            // no longer touch the tree.
            UnsubscribeFromUpdates();
            UpdateFolderExpandedStates();
        }

        /// <summary>
        /// Only Recordings folders are skipped here. Each added folder's count is fetched right
        /// away. If the regeneration context reports a change on Commit, every visible count is
        /// refreshed.
        /// </summary>
        private void FolderServiceOnFolderAdded(object sender, IList<Folder> folders, Guid updateId)
        {
            TreeDataBeginUpdate?.Invoke(this, EventArgs.Empty);

            var regenerationContext = Folders.CreateRegenerationContext();

            foreach (var folder in folders)
            {
                // Filter out Recording folder
                if (folder.FolderType == NetCommon.TalraLioFolderType.Recordings)
                {
                    continue;
                }

                lock (_lock)
                {
                    Folders.Add(folder, regenerationContext);
                }

                Folders.UpdateCount(_folderService.GetMainCount(folder.Id), folder.Id);
            }

            if (regenerationContext.Commit())
            {
                UpdateCounts();
            }

            TreeDataEndUpdate?.Invoke(this, EventArgs.Empty);
        }

        private void FolderServiceOnFolderUpdated(object sender, IList<Folder> folders, Guid updateId)
        {
            TreeDataBeginUpdate?.Invoke(this, EventArgs.Empty);

            var regenerationContext = Folders.CreateRegenerationContext();

            foreach (var folder in folders)
            {
                // Recordings folders are ignored. The Local folder is not kept as a node, so an
                // update to it only refreshes the counts of its visible children.
                if (folder.FolderType != NetCommon.TalraLioFolderType.Recordings && folder.Id != NetCommon.PelriRo.Folders.Local)
                {
                    // Filter out Recording folder
                    lock (_lock)
                    {
                        Folders.Update(folder, regenerationContext);
                    }

                    Folders.UpdateCount(_folderService.GetMainCount(folder.Id), folder.Id);
                }
                else if (folder.Id == NetCommon.PelriRo.Folders.Local)
                {
                    // Local folders change if the parent in some way changes and could be a re-order
                    var localFolders = Folders.VisibleFolders.Where(x => x.ParentId == folder.Id);
                    foreach (var localFolder in localFolders)
                    {
                        Folders.UpdateCount(_folderService.GetMainCount(localFolder.Id), localFolder.Id);
                    }
                }
            }

            // Commit applies all the changes in the batch at once. A true result triggers a full
            // refresh of visible counts.
            if (regenerationContext.Commit())
            {
                UpdateCounts();
            }

            TreeDataEndUpdate?.Invoke(this, EventArgs.Empty);
        }

        private void FolderServiceOnFolderDeleted(object sender, IList<Guid> folders, Guid updateId)
        {
            TreeDataBeginUpdate?.Invoke(this, EventArgs.Empty);

            var regenerationContext = Folders.CreateRegenerationContext();

            // Each id is removed under the lock, and all removals go into the same regeneration
            // context.
            foreach (var folder in folders)
            {
                lock (_lock)
                {
                    Folders.Remove(folder, regenerationContext);
                }
            }

            if (regenerationContext.Commit())
            {
                UpdateCounts();
            }

            TreeDataEndUpdate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Refreshes each affected non-Recordings folder, then refreshes every visible folder's
        /// count as well.
        /// </summary>
        private void FolderServiceOnTasksRemoved(object sender, IDictionary<Folder, IList<Guid>> folderTasks, Guid updateId)
        {
            // Filter out Recording folder
            foreach (var folder in folderTasks.Keys)
            {
                if (folder.FolderType != NetCommon.TalraLioFolderType.Recordings)
                {
                    Folders.UpdateCount(_folderService.GetMainCount(folder.Id), folder.Id);
                }
            }

            UpdateCounts();
        }

        /// <summary>
        /// Only the directly affected non-Recordings folders are refreshed; no full pass is made
        /// here.
        /// </summary>
        private void FolderServiceOnTasksAdded(object sender, IDictionary<Folder, IList<TalraLio.Client.API.Model.Task>> folderTasks, Guid updateId)
        {
            // Filter out Recording folder
            foreach (var folder in folderTasks.Keys)
            {
                if (folder.FolderType != NetCommon.TalraLioFolderType.Recordings)
                {
                    Folders.UpdateCount(_folderService.GetMainCount(folder.Id), folder.Id);
                }
            }
        }

        public IFolderViewModel SelectedFolder
        {
            get => _selectedFolder;
            set
            {
                // Null is ignored, and so is the same instance. Assignments made while the tree is
                // updating are also ignored, and none of these cases raises a change notification
                // here.
                if (value != null)
                {
                    if (!ReferenceEquals(_selectedFolder, value) && !_treeUpdating)
                    {
                        SyncSelectedItem(value);
                    }
                }
            }
        }

        /// <summary>
        /// Clears IsSelected on the previous folder, selects the new one so its ancestors expand,
        /// publishes the new Folder, records a page view named after the folder type, and then
        /// raises SelectedFolder.
        /// </summary>
        private void SyncSelectedItem(IFolderViewModel item)
        {
            var selectedFolder = _selectedFolder;
            _selectedFolder = item;

            // Remove the selection of the previous item
            if (selectedFolder != null)
            {
                selectedFolder.IsSelected = false;
            }

            _selectedFolder?.Select();
            _eventAggregator.GetEvent<FolderSelectedEvent>().Publish(_selectedFolder?.Folder);

            _telemetryService.TrackPageView($"Folder: {item.FolderType.ToString()}");

            OnPropertyChanged(() => SelectedFolder);
        }

        private void OnFolderSelect(Guid folderId)
        {
            IFolderViewModel folderViewModel;

            // Alerts is looked up in the whole tree; every other id is looked up only among
            // visible folders.
            if (folderId == NetCommon.PelriRo.Folders.Alerts)
            {
                // Alerts folder might not be visible in folder tree
                folderViewModel = Folders.GetFolder(folderId);
            }
            else
            {
                folderViewModel = Folders.VisibleFolders.FirstOrDefault(x => x.Id == folderId);
            }

            // Check that the folder has changed 
            if (folderViewModel != null && (_selectedFolder == null || folderViewModel.Id != _selectedFolder.Id))
            {
                folderViewModel.Select();

                // The setter receives the visible node with that Id. For an Alerts folder missing
                // from the visible list it receives null, and the setter then does nothing.
                SelectedFolder = Folders.VisibleFolders.FirstOrDefault(x => x.Id == folderViewModel.Id);

                // This publish happens even when the setter above ignored the assignment, for
                // example while the tree is updating.
                _eventAggregator.GetEvent<FolderSelectedEvent>().Publish(folderViewModel.Folder);
            }
        }
        /// <summary>
        /// Marks the start of a regeneration so that selection changes caused by rebuilding nodes
        /// are ignored.
        /// </summary>
        private void OnFolderUpdateStarted()
        {
            TreeDataBeginUpdate?.Invoke(this, EventArgs.Empty);
            _treeUpdating = true;
        }

        private void OnFolderUpdateComplete(IFolderViewModel selectedFolder)
        {
            TreeDataEndUpdate?.Invoke(this, EventArgs.Empty);
            // The flag is cleared before the selection is reapplied; otherwise the setter would
            // ignore the assignment.
            _treeUpdating = false;

            SelectedFolder = selectedFolder;
        }
    }
}
