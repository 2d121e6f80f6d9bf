/*
 * Limits item text boxes to non-negative decimal numbers in the current culture. Typed and pasted
 * text are appended to the box's current text and parsed, and input that fails is cancelled. Space
 * and Enter are swallowed in the key-down preview. The paste handler is attached when an item
 * gains focus.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using Unity;
using System;
using System.Globalization;

namespace TalraLio.Client.Forms.View.DesignerTemplates
{

    /// <summary>
    /// Interaction logic for NumericTextBox.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class NumericTextBox
    {
        private readonly ITextBoxGroupViewModel _textBoxGroupViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTextBox" /> class.
        /// </summary>
        public NumericTextBox()
        {
            _textBoxGroupViewModel = UnityHelper.UnityContainer.Resolve<ITextBoxGroupViewModel>();
            InitializeComponent();
            DataContext = _textBoxGroupViewModel;
        }


        private void ItemOnGotFocus(object sender, RoutedEventArgs e)
        {
            var item = sender as ListBoxItem;
            item.IsSelected = true;

            // The line above makes the focused item the selected one, so this container is that
            // item.
            ListBoxItem selectedItem = (this.lstBoxNumeric.ItemContainerGenerator.ContainerFromIndex(this.lstBoxNumeric.SelectedIndex)) as ListBoxItem;

            if (selectedItem != null)
            {
                var contentPresenter = FindVisualChild<ContentPresenter>(selectedItem);
                // The text box comes from the item's data template, so it is found by name inside
                // the presenter's template rather than through a field.
                TextBox textBox = (TextBox)contentPresenter.ContentTemplate.FindName("NumericTxtBox", contentPresenter);
                DataObject.AddPastingHandler(textBox, Handler);
            }
        }

        private void Handler(object sender, DataObjectPastingEventArgs e)
        {
            var pasteData = e.SourceDataObject.GetData(DataFormats.Text) as string;
            // A paste with no text format, or with empty text, is cancelled outright.
            if (!String.IsNullOrEmpty(pasteData))
            {
                // The pasted text is treated as landing at the end: with "12" in the box, pasting
                // "3.5" validates "123.5".
                string futureText = (sender as TextBox).Text + pasteData;
                // Get the data that is being pasted and take appropriate action depending on whether the data is valid or invalid.
                if (!ValidateInput(futureText))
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

        
        private void NumericTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typing "a" after "4" tests "4a", which fails to parse, so the character is
            // swallowed.
            string futureText = (sender as TextBox).Text + e.Text;

            if (!ValidateInput(futureText))
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Added since numeric input was not validating with onkeydown methods;
        /// onkeydown handled got set when entering spacebar && enter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumericTextBox_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking these keys handled keeps spaces and line breaks out of the box.
            if (e.Key == Key.Space || e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Parses with AllowDecimalPoint only, so signs, group separators, whitespace and exponents
        /// fail. For example, "12.5" passes while "-1" and "1,000" fail where '.' is the decimal
        /// separator.
        /// </summary>
        private bool ValidateInput(string text)
        {
            decimal result;
            bool success = false;
            // Built from the current culture's LCID with user overrides enabled, so the user's own
            // decimal separator applies.
            CultureInfo culture = new CultureInfo(CultureInfo.CurrentCulture.LCID, true);
            string decimalSep = culture.NumberFormat.NumberDecimalSeparator;

            // A trailing separator lets partial input through: "3." is stripped to "3", which
            // parses. "3.." becomes "3.", which still contains a separator, so success stays
            // false. A lone "." leaves "", which fails.
            if (text.EndsWith(decimalSep))
            {
                text = text.Remove(text.Length - 1);
                // If they pressed decimal separator a second time in a row, we don't want to enter it.
                if (!text.Contains(decimalSep))
                {
                    success = decimal.TryParse(text, NumberStyles.AllowDecimalPoint, culture, out result);
                }
            }
            else
            {
                success = decimal.TryParse(text, NumberStyles.AllowDecimalPoint, culture, out result);
            }

            return success;
        }

        /// <summary>
        /// The same depth-first search: the first descendant of the requested type in child order,
        /// or null.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
    }
}
