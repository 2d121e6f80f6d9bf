/*
 * A sortable grid cell with an attachment flag, an icon path and a tooltip.
 */
using System;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IAttachmentCellViewModel : IComparable<IAttachmentCellViewModel>
    {
        bool HasAttachment { get; }
        string IconPath { get; }
        string ToolTip { get; }
    }
}
