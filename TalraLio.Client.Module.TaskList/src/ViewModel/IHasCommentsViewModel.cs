/*
 * A sortable comments cell with a has-comments flag, an icon path and a tooltip.
 */
using System;
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IHasCommentsViewModel : IComparable<IHasCommentsViewModel>
    {
        string IconPath { get; }
        string ToolTip { get; }
        bool HasComments { get; }
    }
}
