/*
 * A notification settings user control that takes its view model through its constructor.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace TalraLio.Client.Module.TaskList.View
{
	public partial class NotificationSettingsView : UserControl
	{
		public NotificationSettingsView(INotificationSettingsViewModel vm)
		{
			// Assigning the DataContext first means the XAML bindings resolve against the view
			// model as soon as they are built.
			this.DataContext = vm;
			this.InitializeComponent();
		}
	}
}
