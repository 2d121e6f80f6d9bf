/*
 * A toolbar user control for the task grid that only loads its XAML. It is excluded from code
 * coverage and carries ViewSortHint "801" for ordering in a region.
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
	[ViewSortHint("801")]
	public partial class TaskGridToolbarRightView : UserControl, ITaskGridToolbarRightView
	{
		public TaskGridToolbarRightView()
		{
			this.InitializeComponent();
		}
	}
}
