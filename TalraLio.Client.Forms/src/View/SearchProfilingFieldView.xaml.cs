namespace TalraLio.Client.Forms.View
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using TalraLio.Client.Common.Infrastructure.Helpers;
	using TalraLio.Client.Forms.View.DesignerView;
	using DevExpress.Xpf.Core;

	[ExcludeFromCodeCoverage]
	public partial class SearchProfilingFieldView
	{
		public SearchProfilingFieldView()
		{
			this.InitializeComponent();
		}

		private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
		}

		/// <summary>
		/// Each step up the tree gets the same Z-Index as ContentGrid, so the result list draws
		/// above neighbours at every level.
		/// </summary>
		private void SetZIndex()
		{
			// setting the Z-Index on the containing ContentPresenter control
			// used to make it work when the search request result list
			// overlaps other controls in a LayoutPanel
			var contentPresenter = this.GetVisualParent<ContentPresenter>();
			var cpZIndex = this.ContentGrid.GetZIndex();
			if (contentPresenter != null)
			{
				contentPresenter.SetZIndex(cpZIndex);

				var formSectionOrGroup = contentPresenter.GetVisualParent<FormSectionView>();
				if (formSectionOrGroup != null)
				{
					// need to set the Z-Index on the containing ContentPresenter
					// looks like the display of the popup result list
					// is based on this control, since the LayoutPanel
					// wraps the Group/Section view, we need to set the
					// Z-Index of it too.
					// See: https://www.devexpress.com/Support/Center/Question/Details/Q578881/set-childs-controls-zindex
					var field = formSectionOrGroup.GetVisualParent<ContentPresenter>();
					field?.SetZIndex(cpZIndex);
				}

				// This goes on even when no FormSectionView was found, so formSectionOrGroup may
				// be null here.
				var form = formSectionOrGroup.GetVisualParent<FormView>();
				if (form != null)
				{
					// need to set the Z-Index on the form view too!
					form.SetZIndex(cpZIndex);
				}

				var formPresenter = form.GetVisualParent<ContentPresenter>();
				formPresenter?.SetZIndex(cpZIndex);
			}
		}

		private void SearchProfilingFieldView_OnLoaded(object sender, RoutedEventArgs e)
		{
			if (sender is SearchProfilingFieldView searchProfilingFieldView)
			{
				// Registered with handledEventsToo so these run even after the text box or its
				// parents have already handled the key.
				searchProfilingFieldView.FullNameTextBox.AddHandler(
						UIElement.KeyUpEvent,
						new KeyEventHandler(this.TextBox_KeyUp),
						true);
				searchProfilingFieldView.FullNameTextBox.AddHandler(
						PreviewKeyUpEvent,
						new KeyEventHandler(this.TextBox_PreviewKeyUp),
						true);
			}

			this.SetZIndex();
		}

		private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// Z-Index is set again on every key so the list stays on top while it updates.
			this.SetZIndex();

			// Tab, Shift+Tab, any key with Shift held, and Return, End, Home or Escape are marked
			// handled here; other keys pass on.
			if (e.Key == Key.Tab && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
			{
				e.Handled = true;
			}
			else if (e.Key == Key.Tab)
			{
				if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
				{
					e.Handled = true;
				}
			}
			else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
			{
				e.Handled = true;
			}
			else if (e.Key == Key.Return || e.Key == Key.End || e.Key == Key.Home || e.Key == Key.Escape)
			{
				e.Handled = true;
			}
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Down moves focus into the first cell of the result grid when one has been built
			// inside the popup.
			if (e.Key == Key.Down)
			{
				e.Handled = true;
				if (Keyboard.FocusedElement is UIElement focus)
				{
					var dataGrid = this.FindVisualChild<DataGrid>(this.PopupBorder);
					if (dataGrid != null)
					{
						dataGrid.Focus();
						dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
					}
				}
			}
			else if (e.Key == Key.Up)
			{
				e.Handled = true;
				if (Keyboard.FocusedElement is UIElement focus)
				{
					focus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
				}
			}
			else if (e.Key == Key.Return)
			{
				// Return is left unhandled so other listeners still see it after focus moves on.
				e.Handled = false;
				if (Keyboard.FocusedElement is UIElement focus)
				{
					focus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				}
			}
		}

		/// <summary>
		/// Raises a synthetic KeyDown through the input manager; it does nothing when no keyboard
		/// source is active.
		/// </summary>
		public static void Send(Key key)
		{
			if (Keyboard.PrimaryDevice != null && Keyboard.PrimaryDevice.ActiveSource != null)
			{
				var e = new KeyEventArgs(
						Keyboard.PrimaryDevice,
						Keyboard.PrimaryDevice.ActiveSource,
						0,
						key) { RoutedEvent = Keyboard.KeyDownEvent };
				InputManager.Current.ProcessInput(e);
			}
		}

		// search for an element of a certain type in the visual tree
		private T FindVisualChild<T>(Visual visual)
			where T : Visual
		{
			// Depth-first search that returns the first match, checking each child before its own
			// descendants; null when nothing matches.
			for (var i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
			{
				var child = VisualTreeHelper.GetChild(visual, i) as Visual;
				if (child != null)
				{
					if (child is T correctlyTyped)
					{
						return correctlyTyped;
					}

					var descendent = this.FindVisualChild<T>(child);
					if (descendent != null)
					{
						return descendent;
					}
				}
			}

			return null;
		}
	}
}
