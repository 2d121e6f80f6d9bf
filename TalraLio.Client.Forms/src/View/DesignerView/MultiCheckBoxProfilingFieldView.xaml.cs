/*
 * Code-behind for a multi-checkbox field in the designer. It handles two events. During a drag
 * over the field, it allows every drop effect and moves the shared drag adorner to the pointer. On
 * a mouse press, it stores the field in the static UnityHelper.FieldImage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Forms.Helpers;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for MultiCheckBoxProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MultiCheckBoxProfilingFieldView : UserControl
    {


        /// <summary>
        /// Initializes a new instance of the <see cref="MultiCheckBoxProfilingFieldView"/> class.
        /// </summary>
        public MultiCheckBoxProfilingFieldView()
        {
            InitializeComponent();
        }

        private void UserControl_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Mirrors FieldDragBehavior's drag-over handling; marking the event handled ends
            // further drag-over handling of this event past this control.
            e.Effects = DragDropEffects.All;

            if (DragDropHelper.DragAdorner != null)
            {
                DragDropHelper.DragAdorner.MousePosition = e.GetPosition(DragDropHelper.DragAdorner.AdornedElement);
            }

            e.Handled = true;
        }

        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Overwrites the shared UnityHelper.FieldImage slot with this control.
            UnityHelper.FieldImage = (UIElement)sender;
        }
    }
}
