/*
 * Maps a task type code to the matching task image resource for WPF bindings, returning null for
 * anything it cannot map.
 */
using TalraLio.Client.Common.Infrastructure;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Module.ToastNotification
{
	[ExcludeFromCodeCoverage]
	public class TaskTypeToImageConverter : IValueConverter
	{
		private const int VoiceTaskType = 1;
		private const int NowTaskType = 2;
		private const int GroupTaskType = 3;

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				// Null converts to 0 and hits the default case, and text that is not a number
				// throws FormatException; both end in the catch, which returns null. A value of 2
				// returns the NowImage resource.
				var taskType = System.Convert.ToInt32(value);
				switch (taskType)
				{
					case VoiceTaskType:
						return Application.Current.TryFindResource("VoiceImage") as BitmapImage;
					case NowTaskType:
						return Application.Current.TryFindResource("NowImage") as BitmapImage;
					case GroupTaskType:
						return Application.Current.TryFindResource("GroupImage") as BitmapImage;
					default:
						throw new NotSupportedException();
				}

			}
			catch (Exception)
			{
				return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}

}
