/*
 * Tracks the expanded and selected flags of one tree item; while updates are suspended, both
 * setters ignore writes. StateChanged reports whether expansion differs from its starting value or
 * a change was forced.
 */
using System;

namespace TalraLio.Client.Module.TaskList.Presentation.Tree
{
    public class TreeViewItemState : ITreeViewItemState
    {
        readonly bool _initialExpanded;
        bool _isExpanded;
        bool _isSelected;
        bool _forceStateChanged;

        public TreeViewItemState(Guid id, bool expanded)
        {
            Id = id;
            IsExpanded = _initialExpanded = expanded;
        }

        public Guid Id { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set { if (!UpdatesSuspended) _isExpanded = value; }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set { if (!UpdatesSuspended) _isSelected = value; }
        }

        /// <summary>
        /// Example: created expanded and later collapsed gives true. Collapsed and then re-expanded
        /// gives false, unless ForceStateChanged was called, which nothing here undoes.
        /// </summary>
        public bool StateChanged => _forceStateChanged || _initialExpanded != IsExpanded;

        public void ForceStateChanged()
        {
            _forceStateChanged = true;
        }

        public bool UpdatesSuspended { get; private set; }

        public void ResumeUpdates()
        {
            UpdatesSuspended = false;
        }

        public void SuspendUpdates()
        {
            UpdatesSuspended = true;
        }
    }
}
