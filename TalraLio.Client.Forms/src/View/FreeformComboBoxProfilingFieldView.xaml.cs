/*
 * Code-behind for the freeform combo box profiling field, a UserControl whose constructor only
 * loads the layout defined in its XAML file.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for FreeformComboBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FreeformComboBoxProfilingFieldView : UserControl
    {
        public FreeformComboBoxProfilingFieldView()
        {
            InitializeComponent();
        }
    }
}
