/*
 * A sortable copied cell with a copied flag, an icon path and a tooltip.
 */
using System;
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITaskCopiedViewModel : IComparable<ITaskCopiedViewModel>
    {
        bool Copied { get; }
        string IconPath { get; }
        string ToolTip { get; }
    }
}
