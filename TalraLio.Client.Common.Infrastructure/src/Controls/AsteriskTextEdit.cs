/*
 * A DevExpress TextEdit whose IsAsterisked flag swaps its DisplayTextConverter. Setting the flag
 * to true installs a new TextToAstriskConverter, and setting it to false removes the converter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Converters;
using DevExpress.Xpf.Editors;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    [ExcludeFromCodeCoverage]
    public class AsteriskTextEdit : TextEdit
    {
        /// <summary>
        /// This is registered under the name IsAsterisked with a default of false, so no converter
        /// is installed until the property is first set to true.
        /// </summary>
        public static DependencyProperty AsteriskProperty =
                DependencyProperty.Register("IsAsterisked", typeof(bool),
                typeof(AsteriskTextEdit), new PropertyMetadata(false, IsAstriskedPropertyChanged));

        public bool IsAsterisked
        {
            get { return (bool)GetValue(AsteriskProperty); }
            set { SetValue(AsteriskProperty, value); }
        }

        private static void IsAstriskedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AsteriskTextEdit)
            {
                var Edit = d as AsteriskTextEdit;
                if ((bool)e.NewValue)
                {
                    Edit.DisplayTextConverter = new TextToAstriskConverter();
                }
                else
                {
                    // Setting null here also drops any DisplayTextConverter that was assigned by
                    // other means, not only the one added above.
                    Edit.DisplayTextConverter = null;
                }
            }
        }
    }
}
