using System;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// Workflow status cell, sortable.
    /// </summary>
    public interface IStatusViewModel : IComparable<IStatusViewModel>
    {

        /// <summary>
        /// The underlying WorkflowStep Guid
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The display name of the underlying WorkflowStep
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The path of the icon (relative to the Resource root) for this Workflow State
        /// </summary>
        string IconPath { get; }

        /// <summary>
        /// The display type of the Status. This will either only display the icon
        /// or a combination of the icon and the display name.
        /// </summary>
        bool DisplayPlainIcon { get; }

        /// <summary>
        /// The Tool tip for this state
        /// </summary>
        string ToolTip { get; set; }

        /// <summary>
        /// Sort rank of the status.
        /// </summary>
        int Order { get; }

        string ToString();
    }
}
