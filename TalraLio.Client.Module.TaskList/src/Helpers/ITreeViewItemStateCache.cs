/*
 * Keeps a Guid-keyed store of tree item states, with a bulk selection clear and updates that can
 * be suspended.
 */
using System;
using TalraLio.Client.Module.TaskList.Presentation.Tree;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface ITreeViewItemStateCache
    {
        bool Exists(Guid id);
        void AddOrUpdate(ITreeViewItemState state);
        ITreeViewItemState Get(Guid id);

        void ClearSelected();

        void SuspendUpdates();
        void ResumeUpdates();
    }
}
