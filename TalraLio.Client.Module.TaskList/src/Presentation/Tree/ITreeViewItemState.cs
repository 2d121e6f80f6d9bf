/*
 * A tree item's Guid, its expanded and selected flags, a changed flag that can be forced, and
 * updates that can be suspended, plus a property-change handler delegate.
 */
using System;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public interface ITreeViewItemState
    {
        Guid Id { get; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }

        bool StateChanged { get; }
        void ForceStateChanged();

        bool UpdatesSuspended { get; }
        void ResumeUpdates();
        void SuspendUpdates();
    }

    public delegate void StateChangedHandler(object sender, string propertyName, bool value);
}
