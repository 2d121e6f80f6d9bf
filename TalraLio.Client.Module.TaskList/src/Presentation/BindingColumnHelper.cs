/*
 * Lets XAML give a grid column its binding path as a plain string. The change callback builds a
 * one-way Binding on that path and assigns it to the column. When a date display format is also
 * attached, it adds a date-string converter.
 */
using System;
using System.Windows;
using System.Windows.Data;
using TalraLio.Client.Module.TaskList.Converters;
using DevExpress.Xpf.Grid;
 
namespace TalraLio.Client.Module.TaskList.Presentation
{
    public static class BindingColumnHelper
    {
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.RegisterAttached("BindingProperty", typeof(string), typeof(BindingColumnHelper), new PropertyMetadata(null, OnPropertyChanged));

        public static string GetBindingProperty(DependencyObject obj)
        {
            return (string)obj.GetValue(BindingProperty);
        }

        public static void SetBindingProperty(DependencyObject obj, string value)
        {
            obj.SetValue(BindingProperty, value);
        }

        public static readonly DependencyProperty DateDisplayFormatProperty =
            DependencyProperty.RegisterAttached("DateDisplayFormat", typeof(string), typeof(BindingColumnHelper));

        public static string GetDateDisplayFormat(DependencyObject obj)
        {
            return (string)obj.GetValue(DateDisplayFormatProperty);
        }

        public static void SetDateDisplayFormat(DependencyObject obj, string value)
        {
            obj.SetValue(DateDisplayFormatProperty, value);
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not a GridColumn are ignored without error.
            var column = d as GridColumn;
            if (column == null)
            {
                return;
            }

            var newBinding = new Binding((string)e.NewValue) { Mode = BindingMode.OneWay };

            // The format is read only when the binding path changes, and DateDisplayFormat has no
            // callback of its own. So the format must already be set on the column before the path
            // is set, or no converter is added.
            if (!String.IsNullOrWhiteSpace(GetDateDisplayFormat(column)))
            {
                newBinding.Converter = new DateStringToDateTimeConverter();
            }

            column.Binding = newBinding;
        }
    }
}
