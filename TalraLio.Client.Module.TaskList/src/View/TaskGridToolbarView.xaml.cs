/*
 * A toolbar user control for the task grid with no logic beyond loading its XAML. ViewSortHint
 * "200" sets its place among the views in its region.
 */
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
	[ExcludeFromCodeCoverage]
	[ViewSortHint("200")]
	public partial class TaskGridToolbarView : UserControl, ITaskGridToolbarView
	{
		public TaskGridToolbarView()
		{
			this.InitializeComponent();
		}
	}
}
