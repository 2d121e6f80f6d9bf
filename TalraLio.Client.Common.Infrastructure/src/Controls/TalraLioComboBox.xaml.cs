/*
 * Defines a MaxLength attached property for a ComboBox. The value is not applied at once: the
 * control waits for its Loaded event, finds PART_EditableTextBox in its template and copies the
 * new value onto that TextBox's MaxLength.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
namespace TalraLio.Client.Common.Infrastructure.Controls
{
    public class TalraLioComboBox : ComboBox
    {
        public static readonly DependencyProperty MaxLengthProperty =
         DependencyProperty.RegisterAttached("MaxLength", typeof(int), typeof(TalraLioComboBox), new UIPropertyMetadata(OnMaxLengthChanged));

        public static int GetMaxLength(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxLengthProperty);
        }

        public static void SetMaxLength(DependencyObject obj, int value)
        {
            obj.SetValue(MaxLengthProperty, value);
        }

        private static void OnMaxLengthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Objects that are not a ComboBox are ignored, and nothing is subscribed for them.
            var control = obj as ComboBox;
            if (control == null)
            {
                return;
            }

            // Each change adds another Loaded handler that keeps this change's args, so the value
            // is applied only when Loaded next fires. At that point every handler added so far
            // runs in the order it was added, which leaves the most recent value in place.
            control.Loaded += (s, e) =>
            {
                var textBox = control.Template.FindName("PART_EditableTextBox", control) as TextBox;
                if (textBox == null)
                {
                    return;
                }

                textBox.SetValue(TextBox.MaxLengthProperty, args.NewValue);
            };
        }
    }
}
