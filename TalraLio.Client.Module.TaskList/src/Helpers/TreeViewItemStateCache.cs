/*
 * Keeps one tree item state per id in memory, so expansion and selection can be looked up by id,
 * and updates can be paused, resumed or selection cleared across every stored item at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.Module.TaskList.Presentation.Tree;
using DevExpress.Mvvm.Native;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class TreeViewItemStateCache : ITreeViewItemStateCache
    {
        private readonly IDictionary<Guid, ITreeViewItemState> _stateMap;

        public TreeViewItemStateCache()
        {
            _stateMap = new Dictionary<Guid, ITreeViewItemState>();
        }

        public bool Exists(Guid id)
        {
            return _stateMap.ContainsKey(id);
        }

        public void AddOrUpdate(ITreeViewItemState state)
        {
            // A state whose id is already stored replaces the old one.
            _stateMap[state.Id] = state;
        }

        public ITreeViewItemState Get(Guid id)
        {
            // Throws KeyNotFoundException for an unknown id, so call Exists first.
            return _stateMap[id];
        }

        public void ClearSelected()
        {
            _stateMap.Where(x => x.Value.IsSelected).ForEach(x => x.Value.IsSelected = false);
        }

        public void SuspendUpdates()
        {
            _stateMap.Values.ForEach(x => x.SuspendUpdates());
        }

        public void ResumeUpdates()
        {
            _stateMap.Values.ForEach(x => x.ResumeUpdates());
        }
    }
}
