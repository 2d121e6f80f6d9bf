/*
 * Code-behind for the designer's attachment page count field; it only loads its XAML layout and
 * carries the SingleInstanceOnly attribute.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for AttachmentPageCountField.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Attributes.SingleInstanceOnly]
    public partial class AttachmentPageCountField : UserControl
    {
        public AttachmentPageCountField()
        {
            InitializeComponent();
        }
    }
}
