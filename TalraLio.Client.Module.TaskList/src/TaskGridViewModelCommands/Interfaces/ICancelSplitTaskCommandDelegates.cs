using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.TaskGridViewModelCommands.Interfaces
{
    /// <summary>
    /// The task grid's command to cancel a pending split: the command itself plus its execute and can-execute callbacks.
    /// </summary>
    public interface ICancelSplitTaskCommandDelegates : ICommand
    {
        void ExecuteMethodCallback();

        bool CanExecuteMethodCallback();
    }
}
