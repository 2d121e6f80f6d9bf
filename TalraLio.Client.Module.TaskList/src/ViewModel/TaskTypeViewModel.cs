/*
 * Wraps one numeric task type for display: the constructor stores the number, and the icon path,
 * tooltip and string form are each picked from it by the same switch over TaskTypes constants.
 * Equality, hashing and ordering read only that number, so two cells holding the same type behave
 * as one in sorts, dictionaries and sets.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Module.TaskList.Properties;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// Grid cell for the numeric task type. Equality, hashing and sorting all use the raw number.
    /// </summary>
    public class TaskTypeViewModel : ITaskTypeViewModel, IComparable<ITaskTypeViewModel>
    {
        /// <summary>
        /// Pack URIs naming icon images in another assembly's resources; IconPath returns one of
        /// these per known type.
        /// </summary>
        public const string VoiceTaskIconPath = "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/Voice-Icon-16x16.png";
        public const string NowTaskIconPath = "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/Now-Task-16x16.png";
        public const string GroupTaskIconPath = "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/Group-Task-16x16.png";

        /// <summary>
        /// The type is set only here and has no setter, so the hash code cannot change while the
        /// cell sits in a dictionary or set.
        /// </summary>
        public TaskTypeViewModel(int taskType) => TaskType = taskType;
        /// <summary>
        /// A null other sorts before this cell.
        /// </summary>
        public int CompareTo(ITaskTypeViewModel other) => other != null ? TaskType.CompareTo(other.TaskType) : 1;
        public int TaskType { get; }
        public string IconPath
        {
            get
            {
                // Only types 1, 2 and 3 have an icon and a label. Any other value gives an empty
                // string rather than null.
                switch (TaskType)
                {
                    case TaskTypes.Now:
                        return NowTaskIconPath;
                    case TaskTypes.Dictation:
                        return VoiceTaskIconPath;
                    case TaskTypes.Group:
                        return GroupTaskIconPath;
                    default:
                        return String.Empty;
                }
            }
        }
        public string ToolTip
        {
            get
            {
                // Uses the same cases as IconPath and ToString; a new task type needs a case in
                // all three switches to get an icon, a tooltip and a text.
                switch (TaskType)
                {
                    case TaskTypes.Now:
                        return Resources.Now;
                    case TaskTypes.Dictation:
                        return Resources.Voice;
                    case TaskTypes.Group:
                        return Resources.GroupTask;
                    default:
                        return String.Empty;
                }
            }
        }
        /// <summary>
        /// Matches any ITaskTypeViewModel with the same number, not only this class; null or any
        /// other type gives false.
        /// </summary>
        public override bool Equals(object obj) => !(obj is ITaskTypeViewModel taskType) ? false : TaskType.Equals(taskType.TaskType);
        public override int GetHashCode() => TaskType.GetHashCode();
        /// <summary>
        /// Returns the same text as ToolTip in every case, so an unknown type displays as blank
        /// text.
        /// </summary>
        public override string ToString()
        {
            switch (TaskType)
            {
                case TaskTypes.Now:
                    return Resources.Now;
                case TaskTypes.Dictation:
                    return Resources.Voice;
                case TaskTypes.Group:
                    return Resources.GroupTask;
                default:
                    return String.Empty;
            }
        }
    }
}
