/*
 * Chooses the toast icon from the notification type and, for task toasts, from the task's alert
 * flag and status. Warning and tick icons cover connection, error and completion notices. Task
 * toasts show a red warning when alerted, otherwise a pending or in-progress icon; every other
 * case returns null.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using ToastNotificationModel = TalraLio.Client.Common.Infrastructure.Interaction.Models.ToastNotification;

namespace TalraLio.Client.Module.ToastNotification
{
	[ExcludeFromCodeCoverage]
	public class ViewModelToImageSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is ToastNotificationModel viewModel)
			{
				if (viewModel.NoteType == NotificationType.ConnectionOff || viewModel.NoteType == NotificationType.Error)
				{
					return Application.Current.TryFindResource("ToastWarningImage") as BitmapImage;
				}
				else
				if (viewModel.NoteType == NotificationType.ConnectionOn || viewModel.NoteType == NotificationType.Complete)
				{
					return Application.Current.TryFindResource("ToastTickImage") as BitmapImage;
				}
				else if (viewModel.NoteType == NotificationType.Task)
				{
					// A task toast whose Content is not a Task gets no icon.
					if (viewModel.Content is Task task)
					{
						// The alert flag is checked first, so an alerted task shows the red
						// warning whatever its status.
						if (viewModel.IsAlert)
						{
							return Application.Current.TryFindResource("ToastWarningImageRed") as BitmapImage;
						}
						else if (task.Status.Id == NetCommon.WellKnownGuids.Pending)
						{
							return Application.Current.TryFindResource("ToastPendingImage") as BitmapImage;
						}
						else if (task.Status.Id == NetCommon.WellKnownGuids.InProgress)
						{
							return Application.Current.TryFindResource("ToastInProgressImage") as BitmapImage;
						}
					}
				}
			}

			// Tasks in any other status, and unlisted notification types, also end here.
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}
}
