/*
 * Code-behind for a list of page-count items whose data context is an ITextBoxGroupViewModel
 * resolved from the Unity container. When an item gains focus it is forced into the selection, and
 * a paste handler is hooked onto the NumericTxtBox inside that item's template. Typed and pasted
 * text are checked by appending them to the box's current text and parsing the result as a long.
 * The check is skipped while the view model's SelectedItem has IsInstructionValueChecked set, and
 * Enter is always swallowed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{
    /// <summary>
    /// Interaction logic for AttachmentPageCountGroup.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AttachmentPageCountGroup
    {
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttachmentPageCountGroup"/> class.
        /// </summary>       
        public AttachmentPageCountGroup()
        {
            InitializeComponent();
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = _textBoxGroupViewModel;
        }

        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            //In multiple selection scenario, when one item is selected all have to be selected irrespective of right or left clicking, so manual forcing.
            ((ListBoxItem)sender).IsSelected = true;

            // ContainerFromIndex returns null when no container has been generated for that index,
            // which is why the lookup below is guarded.
            var item = (ListBoxItem)AttachmentPageCountList.ItemContainerGenerator.ContainerFromIndex(AttachmentPageCountList.SelectedIndex);

            if (item != null)
            {
                ContentPresenter myContentPresenter = item.GetVisualDescendent<ContentPresenter>();
                // The text box lives inside the item's data template, so it is found by name with
                // the presenter as the templated parent.
                var numericTextBox = (TextBox)myContentPresenter.ContentTemplate.FindName("NumericTxtBox", myContentPresenter);
                DataObject.AddPastingHandler(numericTextBox, Handler);
            }
        }

        private void Handler(object sender, DataObjectPastingEventArgs e)
        {
            // Only non-empty text is accepted; pasting an image or an empty string cancels the
            // paste outright.
            if (e.SourceDataObject.GetData(DataFormats.Text) is string pastedText && !string.IsNullOrEmpty(pastedText))
            {
                var textBox = sender as TextBox;
                string newString = textBox.Text + pastedText;

                // With "12" in the box, pasting "34" gives "1234" and is allowed, while pasting
                // "3.4" gives "123.4" and is cancelled.
                if (!_textBoxGroupViewModel.SelectedItem.IsInstructionValueChecked && !ValidateInput(newString))
                {
                    e.CancelCommand();
                    e.Handled = true;
                }
            }
            else
            {
                e.CancelCommand();
                e.Handled = true;
            }
        }

        private void NumericTxtBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var tb = sender as TextBox;
            string newString = tb.Text + e.Text;

            if (!_textBoxGroupViewModel.SelectedItem.IsInstructionValueChecked && !ValidateInput(newString))
            {
                e.Handled = true;
            }
        }

        private void NumericTxtBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        private bool ValidateInput(string text)
        {           
            // Default integer parsing allows surrounding whitespace and a leading sign, so "-5"
            // passes but "1,000" fails. Anything beyond 9223372036854775807 also fails, which
            // stops further digits.
            return long.TryParse(text, out _);
        }
    }
}
