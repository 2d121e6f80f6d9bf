/*
 * Opens the progress view with a title, either modelessly or modally.
 */
namespace TalraLio.Client.Infrastructure.Dialogs
{
    public interface IProgressDialogService
    {
        void ShowDialog(string title);

        void ShowModalDialog(string title);
    }
}
