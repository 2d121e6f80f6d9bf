/*
 * Date-time entry control for the designer. While something is dragged over it, it accepts every
 * drop type, moves the shared drag adorner to the pointer and marks the event handled. On mouse
 * down it stores itself in UnityHelper.FieldImage.
 */
using TalraLio.Client.Forms.Helpers;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TalraLio.Client.Forms.View.DesignerView
{
    /// <summary>
    /// Interaction logic for DateTimeEntryView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class DateTimeEntryView : UserControl
    {
        public DateTimeEntryView()
        {
            this.InitializeComponent();
        }

        private void UserControl_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Set the default as the element can take all of the drop types
            e.Effects = DragDropEffects.All;

            if (DragDropHelper.DragAdorner != null)
            {
                // The position is measured against the adorned element so the adorner moves in
                // that element's coordinates; with no adorner present, only the effects are set.
                DragDropHelper.DragAdorner.MousePosition = e.GetPosition(DragDropHelper.DragAdorner.AdornedElement);
            }

            // Marking the preview event handled keeps later DragOver handlers from replacing the
            // effects set above.
            e.Handled = true;
        }

        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The cast throws if the sender is not a UIElement.
            UnityHelper.FieldImage = (UIElement)sender;
        }
    }
}
