/*
 * User content pages expose a save command and a close command.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserContentViewModel
    {
        ICommand SaveCommand { get; }
        ICommand CloseCommand { get; }
    }
}
