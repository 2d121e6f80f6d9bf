using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for TextBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class TextBoxProfilingFieldView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxProfilingFieldView"/> class.
        /// </summary>
        public TextBoxProfilingFieldView()
        {
            // No controls or handlers are declared, so this view neither filters input nor takes
            // part in dragging.
            InitializeComponent();
        }
    }
}
