/*
 * A sortable task type cell with an integer type, an icon path and a tooltip.
 */
using System;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITaskTypeViewModel : IComparable<ITaskTypeViewModel>
    {
        int TaskType { get; }
        string IconPath { get; }
        string ToolTip { get; }
    }
}
