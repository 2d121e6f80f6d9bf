/*
 * A navigation user control that only builds its XAML content; its ViewSortHint of "150" would
 * sort it between views hinted "100" and "200".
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
	[ViewSortHint("150")]
	public partial class FoldersSettingsNavigationView : UserControl
	{
		public FoldersSettingsNavigationView()
		{
			this.InitializeComponent();
		}
	}
}
