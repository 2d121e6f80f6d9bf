using System.Diagnostics.CodeAnalysis;
using System.Windows;
using TalraLio.Client.Common.Infrastructure.NotificationTypes;

namespace TalraLio.Now.Infrastructure.Dialogs.Views
{
    /// <summary>
    /// Modal confirmation window that ConfirmationDialogAction opens for an AlwaysOnTopConfirmation
    /// (its DataContext): shows the content and the buttons of its ConfirmationType, records the
    /// answer on the confirmation and closes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ConfirmationDialog : Window
    {
        public ConfirmationDialog()
        {
            InitializeComponent();
        }

        private AlwaysOnTopConfirmation Confirmation => DataContext as AlwaysOnTopConfirmation;

        private void OnConfirm(object sender, RoutedEventArgs e)
        {
            Answer(confirmed: true, discard: false);
        }

        private void OnDiscard(object sender, RoutedEventArgs e)
        {
            Answer(confirmed: false, discard: true);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            Answer(confirmed: false, discard: false);
        }

        private void Answer(bool confirmed, bool discard)
        {
            var confirmation = Confirmation;
            if (confirmation != null)
            {
                confirmation.Confirmed = confirmed;
                confirmation.Discard = discard;
            }

            Close();
        }
    }
}
