/*
 * Code-behind for the designer's check box profiling field, a UserControl whose constructor only
 * loads the layout defined in XAML.
 */
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for CheckBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CheckBoxProfilingFieldView : UserControl
    {
        public CheckBoxProfilingFieldView()
        {
            InitializeComponent();
        }
    }
}
