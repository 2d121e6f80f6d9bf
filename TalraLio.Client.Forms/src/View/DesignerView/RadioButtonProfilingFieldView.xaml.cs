/*
 * Code-behind for a radio-button field in the designer. It handles two events. During a drag over
 * the field, it allows every drop effect and keeps the shared drag adorner under the pointer. On a
 * mouse press, it records the field in the static UnityHelper.FieldImage, the same slot the other
 * field views write.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalraLio.Client.Forms.Helpers;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for RadioButtonProfilingFieldView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class RadioButtonProfilingFieldView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonProfilingFieldView"/> class.
        /// </summary>
        public RadioButtonProfilingFieldView()
        {
            InitializeComponent();
        }

        private void UserControl_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Allowing every effect lets any drag continue over this field.
            e.Effects = DragDropEffects.All;

            if (DragDropHelper.DragAdorner != null)
            {
                // The position is relative to the adorned element, so the adorner tracks the
                // pointer in that element's coordinates.
                DragDropHelper.DragAdorner.MousePosition = e.GetPosition(DragDropHelper.DragAdorner.AdornedElement);
            }

            e.Handled = true;
        }

        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The last field pressed wins, since every field view writes this one static slot.
            UnityHelper.FieldImage = (UIElement)sender;
        }
    }
}
