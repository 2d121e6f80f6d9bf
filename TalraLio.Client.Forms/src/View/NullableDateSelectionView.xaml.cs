/*
 * Loads its XAML layout. The Cancel handler moves focus down from the deadline field, then clears
 * keyboard focus so no element keeps it.
 */
namespace TalraLio.Client.Forms.View
{
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Input;

	[ExcludeFromCodeCoverage]
	public partial class NullableDateSelectionView
	{
		public NullableDateSelectionView()
		{
			this.InitializeComponent();
		}

		private void Cancel_OnClick(object sender, RoutedEventArgs e)
		{
			this.DeadlineField.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));

			Keyboard.ClearFocus();
		}
	}
}
