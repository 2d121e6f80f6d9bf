/*
 * Code-behind for a numeric field that accepts only decimal text in the user's current culture.
 * The constructor registers a paste handler after InitializeComponent, because NumericTextBox
 * exists only once the markup has loaded. Typing and pasting both append the new text to the
 * existing text and run ValidateInput; failures are cancelled. Space and Enter are blocked at key
 * level. On losing focus, the binding pushes the text to its source.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for NumericTextBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class NumericTextBoxProfilingFieldView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTextBoxProfilingFieldView"/> class.
        /// </summary>
        public NumericTextBoxProfilingFieldView()
        {
            InitializeComponent();
            // Pastes that are not text, or are empty, are cancelled along with invalid ones.
            DataObject.AddPastingHandler(NumericTextBox, Handler);
        }

        #endregion

        #region E V E N T S / H A N D L E R S

        private void Handler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.SourceDataObject.GetData(DataFormats.Text) is string pastedText && !string.IsNullOrEmpty(pastedText))
            {
                var textBox = sender as TextBox;
                string newString = textBox.Text + pastedText;

                if (!ValidateInput(newString))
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
            var tb = sender as TextBox;
            string newString = tb.Text + e.Text;

            if (!ValidateInput(newString))
            {
                e.Handled = true;
            }
        }

        private void NumericTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Blocking these keys keeps spaces and Enter from ever reaching the text box.
            if (e.Key == Key.Space || e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        #endregion

        #region H E L P E R  M E T H O D S

        private bool ValidateInput(string text)
        {
            decimal outcome;
            bool result = false;

            //We want to support parsing input values based on the culture used, for instance 
            //in some places a comma is used as decimal separator instead of a full stop
            var culture = new CultureInfo(CultureInfo.CurrentCulture.LCID, true);
            // Passing true uses the user's overridden regional settings, so the separator reflects
            // their choice rather than the culture default.
            string separator = culture.NumberFormat.NumberDecimalSeparator;

            // A single trailing separator is stripped so partial entries can be typed. With ".",
            // "12." becomes "12" and is accepted. "1.2." becomes "1.2", which still contains the
            // separator, so it is rejected. A lone "." becomes an empty string and fails to parse.
            if (text.EndsWith(separator))
            {
                text = text.Remove(text.Length - 1);
                if (text.Contains(separator) == false)
                {
                    // AllowDecimalPoint alone permits no sign, group separators or whitespace, so
                    // "-1" and "1,000" (with "." as the decimal separator) are rejected.
                    result = decimal.TryParse(text, NumberStyles.AllowDecimalPoint, culture, out outcome);
                }

            }
            else
            {
                result = decimal.TryParse(text, NumberStyles.AllowDecimalPoint, culture, out outcome);
            }

            return result;
        }

        private void UIElement_OnLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            BindingExpression be = BindingOperations.GetBindingExpression(sender as TextBox, TextBox.TextProperty);
            // GetBindingExpression returns null if Text has no binding, so this handler needs a
            // bound Text property.
            be.UpdateSource();
        }

        #endregion
    }
}
