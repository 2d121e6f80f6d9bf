using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.TaskGridViewModelCommands.Interfaces
{
    /// <summary>
    /// The task grid's command to split a voice or now task: the command itself plus its execute and can-execute callbacks.
    /// </summary>
    public interface ISplitTaskCommandDelegates : ICommand
    {
        void ExecuteMethodCallback();

        bool CanExecuteMethodCallback();
    }
}
