/*
 * Chooses a toast background brush from the notification type for WPF bindings.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ToastNotificationModel = TalraLio.Client.Common.Infrastructure.Interaction.Models.ToastNotification;

namespace TalraLio.Client.Module.ToastNotification
{
	[ExcludeFromCodeCoverage]
	public class ViewModelToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only ConnectionOff and Error get their own brushes. ConnectionOn, every other type,
			// and any value that is not a ToastNotification fall through to
			// ToastContentBackground. The result is null when the resource is missing or is not a
			// SolidColorBrush.
			if (value is ToastNotificationModel viewModel)
			{
				switch (viewModel.NoteType)
				{
					case NotificationType.ConnectionOn:
						return Application.Current.TryFindResource("ToastContentBackground") as SolidColorBrush;
					case NotificationType.ConnectionOff:
						return Application.Current.TryFindResource("ToastOfflineContentBackground") as SolidColorBrush;
					case NotificationType.Error:
						return Application.Current.TryFindResource("ToastErrorContentBackground") as SolidColorBrush;
					default:
						// Unlisted types leave the switch and use the shared default below.
						break;
				}
			}

			return Application.Current.TryFindResource("ToastContentBackground") as SolidColorBrush;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
