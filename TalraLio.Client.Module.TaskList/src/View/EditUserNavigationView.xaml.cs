/*
 * A navigation user control whose code-behind only loads its XAML; the Prism ViewSortHint of "100"
 * sets its order among views in a region.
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
	[ViewSortHint("100")]
	public partial class EditUserNavigationView : UserControl
	{
		public EditUserNavigationView()
		{
			this.InitializeComponent();
		}
	}
}
