/*
 * Chooses a cell template for grid cells whose column's data context is a column view model,
 * picking among three settable templates. Icon columns get either the plain or the normal icon
 * template, depending on the field name and the row's task. Display-name columns get the
 * display-name template. Everything else uses the base selector.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TalraLio.Client.API.Model.Constants;
using TalraLio.Client.Module.TaskList.ViewModel;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;

namespace TalraLio.Client.Module.TaskList.Presentation
{
	[ExcludeFromCodeCoverage]
	public class CellTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is EditGridCellData editGridCellData)
			{
				if (editGridCellData.Column.GetDataContext() is ColumnViewModel columnViewModel)
				{
					switch (columnViewModel.ColumnType)
					{
						case TalraLioColumnType.Icon:
							TaskViewModel task = editGridCellData.RowData.Row as TaskViewModel;

							// Copied and TaskType cells take the plain template whenever the row
							// is a task; Status cells take it only when the task's status asks for
							// a plain icon.
							if ((task != null) && ((columnViewModel.FieldName == "Status" && task.Status.DisplayPlainIcon) || (columnViewModel.FieldName == "Copied" || columnViewModel.FieldName == "TaskType")))
							{
								return PlainIconTemplate;
							}

							// Rows that are not tasks, and other icon fields, fall through to
							// here.
							return IconTemplate;

						case TalraLioColumnType.DisplayName:
							return DisplayNameTemplate;
					}
				}
			}

			// Reached for other column types and for items that are not edit-grid cell data.
			return base.SelectTemplate(item, container);
		}

		public DataTemplate IconTemplate { get; set; }
		public DataTemplate PlainIconTemplate { get; set; }
		public DataTemplate DisplayNameTemplate { get; set; }
	}
}
