/*
 * Toolbar state for task actions: visibility flags and commands for unlock, recall, delete and
 * split, tooltip text with show flags for unlock, recall and split, a search command, and whether
 * the grid is active.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITaskGridToolbarViewModel
    {
        bool UnlockTaskVisible { get; }
        ICommand UnlockCommand { get; }
        string UnlockToolTip { get; }
        bool ShowUnlockToolTip { get; }

        bool RecallTaskVisible { get; }

        ICommand RecallCommand { get; }

        bool DeleteTaskVisible { get; }
        ICommand DeleteCommand { get; }

        ICommand SearchCommand { get; }

        bool SplitTaskVisible { get; }
        ICommand SplitCommand { get; }
        bool ShowSplitToolTip { get; }
        string SplitToolTip { get; }
        bool ShowRecallToolTip { get; }
        string RecallToolTip { get; }

        bool GridActive { get; }
    }
}
