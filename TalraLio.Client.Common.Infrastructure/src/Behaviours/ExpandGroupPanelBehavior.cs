/*
 * Resizes the group panel of a DevExpress GridControl while a column header is being dragged. When
 * the grid loads, the behavior finds the panel and subscribes to its preview mouse events. A press
 * on a column header sets a drag flag, and any button release clears it. While the flag is set and
 * the pointer is over the group panel, the panel gets a minimum height of 50 to show a drop area;
 * otherwise it drops back to zero unless columns are already grouped. Exceptions thrown in the
 * handlers are logged as warnings through Logger.
 */
namespace TalraLio.Client.Common.Infrastructure.Behaviours
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using TalraLio.Client.API;

    using DevExpress.Mvvm.UI;
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Xpf.Grid;

    [ExcludeFromCodeCoverage]
    public class ExpandGroupPanelBehavior : Behavior<GridControl>
    {
        #region Static Fields

        /// <summary>
        /// Registered as a dependency property so the logger can be bound in XAML; the mouse
        /// handlers use it only to report caught exceptions.
        /// </summary>
        public static readonly DependencyProperty LoggerProperty = DependencyProperty.Register("Logger", typeof(ILoggerService), typeof(ExpandGroupPanelBehavior));

        #endregion


        #region Properties

        public ILoggerService Logger
        {
            get => (ILoggerService)this.GetValue(LoggerProperty);
            set => this.SetValue(LoggerProperty, value);
        }

        #endregion


        #region Methods

        protected override void OnAttached()
        {
            base.OnAttached();
            // The mouse handlers are not wired here, because the group panel can only be found
            // once the loaded grid has its visual children.
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the first GroupPanelControl among the grid's visual children; when there is
            // none, FirstOrDefault yields null and the field stays null.
            this.groupPanelControl = LayoutTreeHelper.GetVisualChildren(e.Source as GridControl).Where(c => c is GroupPanelControl).FirstOrDefault() as GroupPanelControl;
            this.AssociatedObject.PreviewMouseMove += this.AssociatedObject_PreviewMouseMove;
            this.AssociatedObject.PreviewMouseDown += this.AssociatedObject_PreviewMouseDown;
            this.AssociatedObject.PreviewMouseUp += this.AssociatedObject_PreviewMouseUp;
        }


        private void AssociatedObject_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Any button release ends the drag state, even if the press did not start on a header.
            this.ColumnDragDropIsInAction = false;
        }

        private void AssociatedObject_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Hit testing needs a TableView, so other view types leave the drag flag as it is.
                if (!(this.AssociatedObject.View is TableView tableView))
                {
                    return;
                }

                var hit = tableView.CalcHitInfo(Mouse.GetPosition(this.AssociatedObject));
                // A press anywhere other than a header does not clear the flag; only the mouse-up
                // handler resets it.
                if (hit.InColumnHeader)
                {
                    this.ColumnDragDropIsInAction = true;
                }
            }
            catch (Exception ex)
            {
                this.Logger.Warn(ex);
            }
        }

        private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (!(this.AssociatedObject.View is TableView tableView))
                {
                    return;
                }

                var hit = tableView.CalcHitInfo(Mouse.GetPosition(this.AssociatedObject));
                // With a header pressed (flag true) and the pointer over the panel, MinHeight
                // becomes 50; moving away or releasing the button leads to the else branch.
                if (hit.InGroupPanel && this.ColumnDragDropIsInAction)
                {
                    this.groupPanelControl.MinHeight = 50;
                }
                else
                {
                    // A grouped panel keeps its current height, so shrinking applies only to an
                    // empty panel.
                    if (!this.groupPanelControl.IsGrouped)
                    {
                        this.groupPanelControl.MinHeight = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger.Warn(ex);
            }
        }


        #endregion


        #region Other

        /// <summary>
        /// Shared between the handlers: set by a header press, cleared by a release, read on each
        /// move.
        /// </summary>
        protected bool ColumnDragDropIsInAction;
        protected GroupPanelControl groupPanelControl;
        #endregion
    }
}
