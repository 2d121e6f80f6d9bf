/*
 * State the progress view binds to: indeterminate flag, current and maximum progress, two texts, a
 * close command, and ICloseable's close request.
 */
namespace TalraLio.Client.Infrastructure.Dialogs.ViewModel
{
    using System.Windows.Input;
    using TalraLio.Client.Common.Infrastructure.Interfaces;

    public interface IProgressViewModel : ICloseable
    {
        ICommand CloseCommand { get; }

        bool Indeterminate { get; }
        int Progress { get; }
        int ProgressMaximum { get; }
        string ActionText { get; }
        string ProgressText { get; }

    }
}
