using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for InstructionsFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class InstructionsFieldView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstructionsFieldView"/> class.
        /// </summary>
        public InstructionsFieldView()
        {
            // The TextBox has no input handlers, so instruction text of any form is accepted.
            InitializeComponent();
        }
    }
}
