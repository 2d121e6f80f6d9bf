/*
 * Attaches drag and press handling to a UserControl and wires interaction triggers to commands on
 * the control's data context. OnAttached subscribes to PreviewDragOver and PreviewMouseDown. It
 * then adds up to three EventTriggers, each running an InvokeCommandAction whose Command is bound
 * by path. The Click trigger is added only if CanClick is already true when the behavior attaches,
 * so setting CanClick later changes nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using TalraLio.Client.Forms.Helpers;
using EventTrigger = System.Windows.Interactivity.EventTrigger;

namespace TalraLio.Client.Forms.View.DesignerView.Behaviors
{
    /// <summary>
    /// FieldDragBehavior
    /// </summary>
    
    public class FieldDragBehavior : Behavior<UserControl>
    {

        #region Public Properties

        /// <summary>
        /// CanClickProperty
        /// </summary>
        public static readonly DependencyProperty CanClickProperty = DependencyProperty.Register("CanClick", typeof(bool), typeof(FieldDragBehavior), new FrameworkPropertyMetadata(false));



        /// <summary>
        /// Can Click
        /// </summary>
        public bool CanClick
        {
            // CanClick defaults to false and is read only inside OnAttached.
            get { return (bool)GetValue(CanClickProperty); }
            set { SetValue(CanClickProperty, value); }
        }

        #endregion
        #region A T T A C H / D E T A C H

        /// <summary>
        /// Hooks the drag and mouse handlers and the command triggers to the associated control.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewDragOver += AssociatedObject_PreviewDragOver;
            AssociatedObject.PreviewMouseDown += AssociatedObject_PreviewMouseDown;

            // Every call to OnAttached adds new triggers to the control's Interaction trigger
            // collection.
            SetPreviewMouseDownTrigger(AssociatedObject);

            if (CanClick)
            {
                SetClickTrigger(AssociatedObject);
            }

            SetMouseLeaveTrigger(AssociatedObject);
        }

        /// <summary>
        /// Unhooks the drag and mouse handlers from the associated control.
        /// </summary>
        protected override void OnDetaching()
        {
            // Only the two event handlers are removed here.
            base.OnDetaching();
            AssociatedObject.PreviewDragOver -= AssociatedObject_PreviewDragOver;
            AssociatedObject.PreviewMouseDown -= AssociatedObject_PreviewMouseDown;
        }

        #endregion

        #region E V E N T S / H A N D L E R S

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Records the pressed control in the static UnityHelper.FieldImage. The profiling
            // field views also write this slot in their own PreviewMouseDown handlers, so it holds
            // whichever field was pressed last.
            UnityHelper.FieldImage = (UIElement)sender;
          
        }

        private void AssociatedObject_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Allowing every effect lets any drag continue over this control.
            e.Effects = DragDropEffects.All;

            if (DragDropHelper.DragAdorner != null)
            {
                // Moves the drag adorner to the pointer, measured relative to the adorned element,
                // so the drag visual follows the mouse.
                DragDropHelper.DragAdorner.MousePosition = e.GetPosition(DragDropHelper.DragAdorner.AdornedElement);
            }

            // Marking the event handled stops further drag-over handling of this event past this
            // control.
            e.Handled = true;
        }

        #endregion

        #region H E L P E R  M E T H O D S

        private static void SetPreviewMouseDownTrigger(DependencyObject contentControl)
        {
            var invokeCommandAction = new InvokeCommandAction();
            // The binding has no explicit source, so "MouseDownCommand" is resolved against the
            // data context the action inherits once it joins the control's triggers.
            var binding = new Binding { Path = new PropertyPath("MouseDownCommand") };
            BindingOperations.SetBinding(invokeCommandAction, InvokeCommandAction.CommandProperty, binding);

            var eventTrigger = new EventTrigger {EventName = "PreviewMouseDown"};
            eventTrigger.Actions.Add(invokeCommandAction);
            Interaction.GetTriggers(contentControl).Add(eventTrigger);
        }

        private static void SetClickTrigger(DependencyObject contentControl)
        {
            var invokeCommandAction = new InvokeCommandAction();
            // Binds to "SelectionBtnDisableCommand", which runs on the Click event.
            var binding = new Binding { Path = new PropertyPath("SelectionBtnDisableCommand") };
            BindingOperations.SetBinding(invokeCommandAction, InvokeCommandAction.CommandProperty, binding);

            var eventTrigger = new EventTrigger { EventName = "Click" };
            eventTrigger.Actions.Add(invokeCommandAction);
            Interaction.GetTriggers(contentControl).Add(eventTrigger);
        }

        private static void SetMouseLeaveTrigger(DependencyObject contentControl)
        {
            var invokeCommandAction = new InvokeCommandAction();
            // Binds to "SelectionBtnEnableCommand", which runs when the mouse leaves the control.
            var binding = new Binding { Path = new PropertyPath("SelectionBtnEnableCommand") };
            BindingOperations.SetBinding(invokeCommandAction, InvokeCommandAction.CommandProperty, binding);

            var eventTrigger = new EventTrigger { EventName = "MouseLeave" };
            eventTrigger.Actions.Add(invokeCommandAction);
            Interaction.GetTriggers(contentControl).Add(eventTrigger);
        }

        #endregion
    }
}
