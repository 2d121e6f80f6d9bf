/*
 * A sortable confidentiality cell with a flag, an icon path and a tooltip.
 */
using System;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IProtectCellViewModel : IComparable<IProtectCellViewModel>
    {
        bool Confidential { get; }
        string IconPath { get; }
        string ToolTip { get; }
    }
}
