/*
 * Picks the DataTemplate for a column view model in a fixed order of precedence. A hidden-sort
 * column always gets the hidden template. Otherwise any column with a header image path gets the
 * icon header template. Only after both checks does the column type decide.
 */
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.API.Model.Constants;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Presentation
{
    public class ColumnTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FieldNameDataTemplate { get; set; }
        public DataTemplate DateDataTemplate { get; set; }
        public DataTemplate DateTimeDataTemplate { get; set; }
        public DataTemplate BindingDataTemplate { get; set; }
        public DataTemplate IconDataTemplate { get; set; }
        public DataTemplate HiddenDataTemplate { get; set; }

        public DataTemplate IconHeaderColumnTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // This is a direct cast, so an item that is not an IColumnViewModel throws
            // InvalidCastException.
            var column = (IColumnViewModel)item;
            DataTemplate retVal = FieldNameDataTemplate;

            if (column.IsHiddenSort)
            {
                return HiddenDataTemplate;
            }

            if (!string.IsNullOrEmpty(column.HeaderImagePath))
            {
                return IconHeaderColumnTemplate;
            }

            // Checkbox, Environment, Machine and Speaker columns are hidden. DateLastSaved gets
            // the date-only template and DateCreated gets the date-and-time template.
            switch (column.ColumnType)
            {
                case TalraLioColumnType.Checkbox:
                case TalraLioColumnType.Environment:
                case TalraLioColumnType.Machine:
                case TalraLioColumnType.Speaker:
                    retVal = HiddenDataTemplate;
                    break;
                case TalraLioColumnType.DateLastSaved:
                    retVal = DateDataTemplate;
                    break;
                case TalraLioColumnType.DateCreated:
                    retVal = DateTimeDataTemplate;
                    break;
                case TalraLioColumnType.FieldName:
                default:
                    // FieldName and every type not listed above use the binding template when the
                    // column has a binding path. With an empty or null path they fall back to the
                    // field-name template.
                    retVal = !string.IsNullOrEmpty(column.Binding) ? BindingDataTemplate : FieldNameDataTemplate;
                    break;
            }

            return retVal;
        }
    }
}
