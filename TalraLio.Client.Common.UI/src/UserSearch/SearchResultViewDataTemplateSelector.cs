/*
 * Picks the cell template for a two-column search results grid, and sets that column's header as
 * it goes. A UserSearchFieldOption item gets the user templates and headers, and any other item
 * gets the client ones. The cell's column display index, 0 or 1, picks between the pair. Headers
 * are written on each selection, so a column shows the header of the last item type templated.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.UI.Properties;
namespace TalraLio.Client.Common.UI.UserSearch
{
	public class SearchResultViewDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate UserSearchColumn1DataTemplate { get; set; }
		public DataTemplate UserSearchColumn2DataTemplate { get; set; }

		public DataTemplate ClientSearchColumn1DataTemplate { get; set; }
		public DataTemplate ClientSearchColumn2DataTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var element = container as FrameworkElement;
			if (element != null && item != null)
			{
				var cell = ((element.Parent as DataGridCell));
				var usroptions = item as UserSearchFieldOption;
				if(cell != null)
				{
					int displayIndex = cell.Column.DisplayIndex;
					if (usroptions != null) //User search
					{
						if (displayIndex == 0)
						{
							cell.Column.Header = Resources.User;
							return UserSearchColumn1DataTemplate;
						}
						if (displayIndex == 1)
						{
							cell.Column.Header = Resources.Department;
							return UserSearchColumn2DataTemplate;
						}
					}
					else //Client Search
					{
						if (displayIndex == 0)
						{
							cell.Column.Header = Resources.ID;
							return ClientSearchColumn1DataTemplate;
						}
						if (displayIndex == 1)
						{
							cell.Column.Header = Resources.Name;
							return ClientSearchColumn2DataTemplate;
						}
					}
				}
			}
			// Reached when the container is not a FrameworkElement, the item is null, the parent
			// is not a DataGridCell, or the display index is above 1.
			return null;
		}
	}
}
