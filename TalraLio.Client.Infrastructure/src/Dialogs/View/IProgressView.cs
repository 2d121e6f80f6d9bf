namespace TalraLio.Client.Infrastructure.Dialogs.View
{
    /// <summary>
    /// The progress view (ProgressView) that ProgressDialogService opens through the dialog service;
    /// it takes its view model from the container and closes its window when the view model asks.
    /// </summary>
    public interface IProgressView
    {
    }
}
