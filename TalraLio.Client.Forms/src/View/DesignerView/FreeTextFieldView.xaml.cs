using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for FreeTextFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FreeTextFieldView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextFieldView"/> class.
        /// </summary>
        public FreeTextFieldView()
        {
            // The markup holds one TextBox with no handlers, so any text is accepted as typed.
            InitializeComponent();
        }
    }
}
