/*
 * A navigation user control that only initializes its XAML; its ViewSortHint of "200" sets its
 * order when Prism sorts the views in a region.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using Microsoft.Practices.Prism.Regions;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace TalraLio.Client.Module.TaskList.View
{
	[ViewSortHint("200")]
	public partial class NotificationSettingsNavigationView : UserControl
	{
		public NotificationSettingsNavigationView()
		{
			this.InitializeComponent();
		}
	}
}
