/*
 * Designer counterpart of the combo box profiling field, distinct from the View namespace class;
 * its constructor only loads the XAML layout.
 */
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for ComboBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ComboBoxProfilingFieldView : UserControl
    {
        public ComboBoxProfilingFieldView()
        {
            InitializeComponent();
        }
    }
}
