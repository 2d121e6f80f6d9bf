/*
 * Picks the toast data template from the runtime type of the item: text, a single task, or a task
 * collection.
 */
using TalraLio.Client.API.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Module.ToastNotification
{
	public class ToastNotificationDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate CustomNotificationTemplate { get; set; }
		public DataTemplate TaskNotificationTemplate { get; set; }
		public DataTemplate BundleNotificationTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Any other item, a null item, or a container that is not a FrameworkElement gets
			// null.
			if (container is FrameworkElement element && item != null)
			{
				if (item is string)
					return CustomNotificationTemplate;

				if (item is Task)
					return TaskNotificationTemplate;

				if (item is IEnumerable<Task>)
					return BundleNotificationTemplate;
			}

			return null;
		}
	}
}
