/*
 * Shows whether a task was copied, reading the flag once at construction. Icon and tooltip are
 * null unless the task was copied, and equality, hashing and sorting use only the flag.
 */
using System;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Properties;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
	public class TaskCopiedViewModel : ITaskCopiedViewModel
	{
		public const string TaskCopiedIconPath = "pack://application:,,,/TalraLio.Client.Module.TaskList;component/Resources/TaskCopied-16x16.png";

		public TaskCopiedViewModel(Task task)
		{
			if (task == null)
			{
				throw new ArgumentNullException("task");
			}

			// Later changes to the task's Copied value are not reflected here.
			Copied = task.Copied;
		}

		public string IconPath
		{
			get
			{
				return Copied ? TaskCopiedIconPath : null;
			}
		}

		public string ToolTip
		{
			get
			{
				return Copied ? Resources.CopiedCellToolTip : null;
			}
		}

		public bool Copied {get; private set;}

		public int CompareTo(ITaskCopiedViewModel other)
		{
			if (other != null)
			{
				// Uses bool ordering, so uncopied tasks sort before copied ones; a null other
				// ranks this instance after it.
				return Copied.CompareTo(other.Copied);
			}

			return 1;
		}

		public override string ToString()
		{
			return Copied ? Properties.Resources.Yes : Properties.Resources.No;
		}

		public override bool Equals(object obj)
		{
			var other = obj as ITaskCopiedViewModel;
			if (other == null)
			{
				return false;
			}
			return Copied.Equals(other.Copied);
		}

		public override int GetHashCode()
		{
			return Copied.GetHashCode();
		}
	}
}
