/*
 * Closeable dialog view model with a user search field, a submit command and a closing command.
 */
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public interface IImportUserSearchViewModel : ICloseable
    {
        ICommand SubmitCommand { get; }

        ICommand ClosingCommand { get; }

        IUserFormField UserSearch { get; }
    }
}
