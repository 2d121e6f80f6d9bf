using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View
{
    public partial class DeadlineFieldsView : UserControl
    {
        public DeadlineFieldsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// sender is the Border hosting the handler, so any child error scrolls the whole panel
        /// into view.
        /// </summary>
        private void Validation_OnError(object sender, ValidationErrorEventArgs e)
        {
            // bring the field into view when a validation error occurs
            ((FrameworkElement)sender).BringIntoView();
        }
    }
}
