/*
 * Code-behind for the free text field, a UserControl whose constructor only loads the layout
 * defined in its XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View
{
    /// <summary>
    /// Interaction logic for FreeTextFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FreeTextFieldView : UserControl
    {
        public FreeTextFieldView()
        {
            InitializeComponent();
        }
    }
}
