/*
 * Turns a task collection into one summary item per task type for a grouped notification view.
 * Each BundleViewModel carries the type, the task count, and a resource text that
 * GetTaskDescription picks: singular for a count of 1, plural otherwise.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Module.ToastNotification.Properties;
using TalraLio.Client.Module.ToastNotification.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Data;

namespace TalraLio.Client.Module.ToastNotification.Converter
{

	public class TaskListToGroupedItemSourceConverter : IValueConverter
	{
		private const int VoiceTaskType = 1;
		private const int NowTaskType = 2;
		private const int GroupTaskType = 3;

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is IEnumerable<Task>)
			{
				// Groups keep the order in which each type first appears, so tasks of types 1, 1,
				// 3 give two items: type 1 with count 2 and plural text, then type 3 with count 1
				// and singular text. ToList runs the query here, so an exception for an unknown
				// type leaves Convert.
				return (value as IEnumerable<Task>).GroupBy(x => x.TaskType).Select(g => new BundleViewModel() { TaskType = g.Key, Count = g.Count(), TaskDescription = GetTaskDescription(g.Key, g.Count()) }).ToList();
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		private string GetTaskDescription(int taskType, int count)
		{
			switch (taskType)
			{
				case VoiceTaskType:
					return count == 1 ? Resources.VoiceTask : Resources.VoiceTasks;
				case NowTaskType:
					return count == 1 ? Resources.NowTask : Resources.NowTasks;
				case GroupTaskType:
					return count == 1 ? Resources.GroupTask : Resources.GroupTasks;
				default:
					throw new NotSupportedException();
			}
		}

	}
}
