/*
 * Limits the title text box's MaxWidth to the user control's actual width less 50, recomputed on
 * every SizeChanged of that control. The size handler is attached only after the view raises
 * Initialized, and it is removed when the behaviour detaches.
 */
using TalraLio.Client.Module.Recorder.View;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Interactivity;

namespace TalraLio.Client.Module.Recorder.Behaviors
{
    [ExcludeFromCodeCoverage] // State behaviour defined in UI
    public class TaskTitleViewResizeBehavior : Behavior<TaskTitleView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Initialized += TaskTitleViewInitialized;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.TaskTitleUserControl.SizeChanged -= UpdateTitleTextBoxMaxWidth;
        }

        private void TaskTitleViewInitialized(object sender, EventArgs e)
        {
            // Unsubscribes itself so that the SizeChanged handler is attached only once.
            AssociatedObject.Initialized -= TaskTitleViewInitialized;

            AssociatedObject.TaskTitleUserControl.SizeChanged += UpdateTitleTextBoxMaxWidth;
        }

        private void UpdateTitleTextBoxMaxWidth(object sender, SizeChangedEventArgs e)
        {
            // A 300-wide control gives a MaxWidth of 250. At a width of 50 or less, the previous
            // MaxWidth is kept.
            if (AssociatedObject.TaskTitleUserControl.ActualWidth > 50)
            {
                AssociatedObject.TitleTextBox.MaxWidth = AssociatedObject.TaskTitleUserControl.ActualWidth - 50;
            }
        }
    }
}
