/*
 * Holds a task's confidential flag, copied once at construction, for a grid cell. The cell shows a
 * protect icon and tooltip only for confidential tasks and Yes or No as text. Equality and hashing
 * use the flag alone and accept any IProtectCellViewModel.
 */
using System;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Properties;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public class ProtectCellViewModel : IProtectCellViewModel, IComparable<IProtectCellViewModel>
    {
        private const string ProtectClipIconPath = "pack://application:,,,/TalraLio.Client.Module.TaskList;component/Resources/ProtectClip-16x16.png";

        public ProtectCellViewModel(Task task)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            Confidential = task.Confidential;
        }
        public bool Confidential { get; }
        public string IconPath => Confidential ? ProtectClipIconPath : null;
        public string ToolTip => Confidential ? Resources.ProtectCellToolTip : null;
        /// <summary>
        /// False sorts before true. A null other counts as smaller, so this instance sorts after
        /// it.
        /// </summary>
        public int CompareTo(IProtectCellViewModel other) => other != null ? Confidential.CompareTo(other.Confidential) : 1;
        public override string ToString() => Confidential ? Resources.Yes : Resources.No;
        public override bool Equals(object obj) => obj is IProtectCellViewModel protectCellViewModel && Confidential.Equals(protectCellViewModel.Confidential);
        public override int GetHashCode() => Confidential.GetHashCode();
    }
}
