/*
 * Picks a combo box item template by where the item is drawn: inside a ComboBoxItem, as in the
 * open drop-down list, it gets DropDownTemplate, and anywhere else, such as the closed box's
 * selection area, it gets SelectedTemplate.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Common.Infrastructure.Selectors
{
    [ExcludeFromCodeCoverage]
    public class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DropDownTemplate { get; set; }
        public DataTemplate SelectedTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ComboBoxItem boxItem = container.GetVisualParent<ComboBoxItem>();
            if (boxItem == null)
            {
                return SelectedTemplate;
            }

            return DropDownTemplate;
        }
    }
}
