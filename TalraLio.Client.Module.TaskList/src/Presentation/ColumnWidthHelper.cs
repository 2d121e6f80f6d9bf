using System;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace TalraLio.Client.Module.TaskList.Presentation
{
    // Sets an attached property changed callback for the Width of the GridColumns
    // Also subscribed to Unloaded of the column so we can cleanly get rid of it
    // Subscription to Unloaded is not via an attached property, column data 
    // templates don't work with xaml setters for some reason.


    public class ColumnWidthHelper
    {
        /// <summary>
        /// Turning this on mirrors the column's ActualWidth into the attached Width, which is a
        /// plain double that can be saved.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled",
                typeof(bool),
                typeof(ColumnWidthHelper),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(IsEnabledPropertyChanged)));

        public static void SetIsEnabled(GridColumn element, bool value)
        {
            element.SetValue(IsEnabledProperty, value);
        }

        public static bool GetIsEnabled(GridColumn element)
        {
            return (bool)element.GetValue(IsEnabledProperty);
        }

        private static void IsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var column = source as GridColumn;
            // Subscribing only on a real false-to-true change avoids adding the same ActualWidth
            // handler twice.
            if ((bool)e.NewValue && (bool)e.NewValue != (bool)e.OldValue)
            {
                // if width is set manually need them to change
                // set here instead of earlier so it is actually notified of changes
                column.SetCurrentValue(WidthProperty, column.ActualWidth);
                // SetCurrentValue keeps any binding on Width, so the saved value updates without
                // the binding being replaced.
                SubscribeToColumnEvents(column);
            }
            else if (!(bool)e.NewValue)
            {
                UnsubscribeColumnEvents(column);
            }
        }

        private static void Column_Unloaded(object source, RoutedEventArgs e)
        {

            var column = source as GridColumn;
            // Unloading drops both handlers so the static descriptor does not keep the column
            // alive.
            UnsubscribeColumnEvents(column);
        }

        private static void SubscribeToColumnEvents(GridColumn column)
        {
            // The descriptor's value-changed hook holds a strong reference to the column until
            // RemoveValueChanged runs.
            var dependencyPropertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(BaseColumn.ActualWidthProperty, typeof(GridColumn));
            dependencyPropertyDescriptor.AddValueChanged(column, ActualWidthChanged);

            column.Unloaded += Column_Unloaded;
        }

        private static void UnsubscribeColumnEvents(GridColumn column)
        {
            var dependencyPropertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(BaseColumn.ActualWidthProperty, typeof(GridColumn));
            dependencyPropertyDescriptor.RemoveValueChanged(column, ActualWidthChanged);

            column.Unloaded -= Column_Unloaded;
        }

        // Width is evil, and can be *, 20* etc
        // We need a property we can save
        private static void ActualWidthChanged(object sender, EventArgs args)
        {
            GridColumn column = sender as GridColumn;
            // Each ActualWidth change goes back through WidthPropertyChanged and sets Width to the
            // same number, so the measured size becomes a fixed pixel width.
            column.SetCurrentValue(WidthProperty, column.ActualWidth);
        }
    

        // Width is double in this case
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", 
                typeof(double),
                typeof(ColumnWidthHelper), 
                new FrameworkPropertyMetadata(new PropertyChangedCallback(WidthPropertyChanged)));

        public static void SetWidth(GridColumn element, double value)
        {
            element.SetValue(WidthProperty, value);
        }

        public static double GetWidth(GridColumn element)
        {
            return (double)element.GetValue(WidthProperty);
        }

        private static void WidthPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var column = source as GridColumn;
            // A restored double sets the column Width straight away, so a saved 120 gives a
            // 120-pixel column.
            column.Width = (double)e.NewValue;
        }
    }
}
