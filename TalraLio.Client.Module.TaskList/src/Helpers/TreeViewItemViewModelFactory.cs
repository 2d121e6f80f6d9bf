/*
 * Builds folder view models for the tree, pairing each folder with a state object kept in the
 * state cache, so expansion survives across view model instances for the same folder id. The
 * rights, event, notification, session and cursor services are passed straight through to each
 * view model.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using TalraLio.Client.Module.TaskList.ViewModel;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class TreeViewItemViewModelFactory : ITreeViewItemViewModelFactory
    {
        private readonly ITreeViewItemStateCache _treeViewItemStateCache;
        private readonly IFolderRightsManager _folderRightsManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly INotificationDispatcher _notificationDispatcher;
        private readonly ICursorManager _cursorManager;
        private readonly ISession _session;

        public TreeViewItemViewModelFactory(
            ITreeViewItemStateCache treeViewItemStateCache, 
            IFolderRightsManager folderRightsManager, 
            IEventAggregator eventAggregator,
            ISession session,
            INotificationDispatcher notificationDispatcher, 
            ICursorManager cursorManager)
        {
            _treeViewItemStateCache = treeViewItemStateCache;
            _folderRightsManager = folderRightsManager;
            _eventAggregator = eventAggregator;
            _notificationDispatcher = notificationDispatcher;
            _session = session;
            _cursorManager = cursorManager;
        }

        public IFolderViewModel CreateForFolder(Folder folder, ITreeViewItemViewModel parent)
        {
            ITreeViewItemState state;
            // The first time a folder id is seen, the folder's own IsExpanded seeds the cached
            // state.
            if (!_treeViewItemStateCache.Exists(folder.Id))
            {
                state = new TreeViewItemState(folder.Id, folder.IsExpanded);
                _treeViewItemStateCache.AddOrUpdate(state);
            }
            else
            {
                state = _treeViewItemStateCache.Get(folder.Id);
                // For a known id the cached state wins: when they differ, ForceStateChanged is
                // called and the folder's flag is overwritten, e.g. a folder arriving expanded but
                // cached as collapsed ends up collapsed.
                if (state.IsExpanded != folder.IsExpanded)
                {
                    state.ForceStateChanged();
                    folder.IsExpanded = state.IsExpanded;
                }
            }

            return new FolderViewModel(folder, parent, state, _folderRightsManager, _eventAggregator, _notificationDispatcher, _session, _cursorManager);
        }

        public void ClearSelected()
        {
            // Passes through to the cache, so selection is cleared on every state the cache holds.
            _treeViewItemStateCache.ClearSelected();
        }
    }
}
