/*
 * Code-behind for a text box profiling field that exposes a MaxLength dependency property,
 * registered as int with a default of 1024.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for TextBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class TextBoxProfilingFieldView
    {
        /// <summary>
        /// The registered default applies whenever nothing sets MaxLength, so a host that leaves it
        /// unset gets 1024.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(TextBoxProfilingFieldView), new FrameworkPropertyMetadata(1024));

        public TextBoxProfilingFieldView()
        {
            InitializeComponent();
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
    }
}
