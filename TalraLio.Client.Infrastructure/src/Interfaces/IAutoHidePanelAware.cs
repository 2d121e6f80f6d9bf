/*
 * Implemented by auto-hiding panels: each reports its view id, caption, caption image, hidden
 * state, close command, and whether to show for a task.
 */
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Interfaces
{
    using System.Windows.Input;

    public interface IAutoHidePanelAware
    {
        bool ShouldShowPanelForTask(ITaskViewModel task);
        string ViewId { get; }
        string Caption
        {
            get;
        }
        string CaptionImage
        {
            get;
        }
        bool AutoHidden { get; }

        ICommand CloseCommand { get; }
    }
}
