/*
 * Drag-drop visual for the designer that binds to a string-typed DragDropEffectViewModel it
 * creates itself.
 */
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for DragDropEffect.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DragDropEffect : UserControl
    {
        public DragDropEffect()
        {
            this.InitializeComponent();
            // The view model is built with a null argument and assigned after the markup loads, so
            // XAML bindings resolve against it.
            DragDropEffectViewModel<string> dragDropEffectViewModel = new DragDropEffectViewModel<string>(null);
            this.DataContext = dragDropEffectViewModel;
        }
    }
}
