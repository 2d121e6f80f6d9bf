using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for AttachmentPageCountField.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AttachmentPageCountField : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachmentPageCountField" /> class.
        /// </summary>
        public AttachmentPageCountField()
        {
            InitializeComponent();

            // Pastes go through their own handler because preview text input does not see them.
            DataObject.AddPastingHandler(NumericTextBox, Handler);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handle the paste event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguments</param>
        private void Handler(object sender, DataObjectPastingEventArgs e)
        {
            string clipboard = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (!string.IsNullOrEmpty(clipboard))
            {
                // The clipboard text is checked as if appended to the current text; paste at the
                // caret may give a different result.
                var text = ((DevExpress.Xpf.Editors.TextEdit)sender).Text + clipboard;
                if (!ValidateInput(text))
                {
                    e.CancelCommand();
                    e.Handled = true;
                }
            }
            else
            {
                // Pastes with no text, such as images, are always rejected.
                e.CancelCommand();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Prevents typing characters that are not numeric
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">value changed arguments</param>
        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text is checked as appended at the end of the current text, not at the caret.
            var text = ((DevExpress.Xpf.Editors.TextEdit)sender).Text + e.Text;
            if (!ValidateInput(text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Prevents typing of space
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Key Event Args</param>
        private void NumericTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked here because it does not always raise preview text input.
            if (e.Key == Key.Space || e.Key == Key.Return || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Validates the input to be numeric
        /// </summary>
        /// <param name="text">text</param>
        /// <returns>Indicates if input is numeric</returns>
        private bool ValidateInput(string text)
        {
            long number;
            // Any text that parses as a long is accepted, so a leading sign and leading zeros
            // pass, and values beyond the long range are rejected.
            return long.TryParse(text, out number);
        }
        #endregion
    }
}
