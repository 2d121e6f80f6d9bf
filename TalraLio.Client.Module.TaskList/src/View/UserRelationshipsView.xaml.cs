/*
 * A user relationships control that works with its view model. On load it moves focus to the
 * search text box. Each key press in that box sets the view model's UserSearchCancelled flag,
 * which is true for auto-repeated keys and false for fresh presses.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace TalraLio.Client.Module.TaskList.View
{
	public partial class UserRelationshipsView : UserControl
	{
		public UserRelationshipsView(IUserRelationshipsViewModel viewModel)
		{
			this.DataContext = viewModel;
			this.InitializeComponent();
		}

		private void UserRelationshipsView_OnLoaded(object sender, RoutedEventArgs e)
		{
			// FocusManager sets the focused element within this control's focus scope, so typing
			// can start without a click.
			FocusManager.SetFocusedElement(this, this.UserSearchTextBox);
		}

		private void UserSearchTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// A held-down key raises repeated events with IsRepeat true; for those the search is
			// marked cancelled.
			if (e.IsRepeat)
			{
				((IUserRelationshipsViewModel)base.DataContext).UserSearchCancelled = true;
				return;
			}
			((IUserRelationshipsViewModel)base.DataContext).UserSearchCancelled = false;
		}
	}
}
