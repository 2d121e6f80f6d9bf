/*
 * A user header control that is given its view model through its constructor.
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
	public partial class UserHeaderView : UserControl
	{
		public UserHeaderView(IUserHeaderViewModel viewModel)
		{
			this.InitializeComponent();
			// Here the DataContext is set after InitializeComponent, and the bindings re-evaluate
			// when it changes.
			this.DataContext = viewModel;
		}
	}
}
