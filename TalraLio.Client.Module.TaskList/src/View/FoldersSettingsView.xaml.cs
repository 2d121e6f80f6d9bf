/*
 * A folder settings user control that receives its view model through its constructor.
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
	public partial class FoldersSettingsView : UserControl
	{
		public FoldersSettingsView(IFoldersSettingsViewModel vm)
		{
			// The DataContext is set before InitializeComponent, so bindings created from the XAML
			// find the view model from the start.
			this.DataContext = vm;
			this.InitializeComponent();
		}
	}
}
