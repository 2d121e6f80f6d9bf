/*
 * External ID field control for the designer, marked SingleInstanceOnly; its constructor only
 * loads the markup.
 */
using TalraLio.Client.Forms.Attributes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for ExternalIdField.xaml
    /// </summary>
    [SingleInstanceOnly]
    [ExcludeFromCodeCoverage]
    public partial class ExternalIdField : UserControl
    {
        public ExternalIdField()
        {
            // No DataContext is set, so bindings use the one inherited from the parent element.
            this.InitializeComponent();
        }
    }
}
