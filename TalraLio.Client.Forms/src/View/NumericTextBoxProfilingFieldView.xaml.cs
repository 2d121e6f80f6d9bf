/*
 * Code-behind for a text box that accepts only unsigned decimal numbers in the current culture's
 * format. Typed text and pasted text are both appended to the existing text, and the result is
 * checked by ValidateInput. If the check fails, the input is blocked or the paste is cancelled.
 * Space and Return are suppressed on key-down.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for NumericTextBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class NumericTextBoxProfilingFieldView
    {
        public NumericTextBoxProfilingFieldView()
        {
            InitializeComponent();

            // Pasting bypasses PreviewTextInput, so it needs a separate handler to apply the same
            // check.
            DataObject.AddPastingHandler(NumericTextBox, Handler);
        }

        private void Handler(object sender, DataObjectPastingEventArgs e)
        {
            // Clipboard content that is not text, or empty text, cancels the paste outright.
            var pastedText = e.SourceDataObject.GetData(DataFormats.Text) as string;

            if (!string.IsNullOrEmpty(pastedText))
            {
                string currentText = (sender as TextBox).Text;
                // The candidate always appends to the end, whatever the caret position or
                // selection.
                string pastedValue = currentText + pastedText;

                if (!ValidateInput(pastedValue))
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
            string currentText = (sender as TextBox).Text;
            // The candidate is checked as if the typed text were appended, e.g. "12" plus "a"
            // gives "12a", which fails and is blocked.
            string acceptedEnteredValue = currentText + e.Text;

            if (!ValidateInput(acceptedEnteredValue))
            {
                e.Handled = true;
            }
        }

        private void NumericTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Return || e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }

        private bool ValidateInput(string text)
        {
            decimal decVal;
            bool isValid = false;

            // CultureInfo defines a NumberFormat property called NumberDecimalSeparator 
            CultureInfo usercultureInfo = new CultureInfo(CultureInfo.CurrentCulture.LCID, true);
            var decSeparator = usercultureInfo.NumberFormat.NumberDecimalSeparator;

            // A single trailing separator is allowed while typing: with "." as the separator,
            // "12." passes because "12" parses, but "1.2." fails because another separator
            // remains. A lone "." becomes empty and fails.
            if (text.EndsWith(decSeparator))
            {
                text = text.Remove(text.Length - 1);
                if (!text.Contains(decSeparator))
                {
                    // AllowDecimalPoint alone permits only digits and one separator, so signs,
                    // group separators and surrounding spaces all fail.
                    isValid = decimal.TryParse(text, NumberStyles.AllowDecimalPoint, usercultureInfo, out decVal);
                }
            }
            else
            {
                isValid = decimal.TryParse(text, NumberStyles.AllowDecimalPoint, usercultureInfo, out decVal);
            }
            return isValid;
        }
    }
}
