namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// A file save dialog: set it up, show it, read the chosen file name.
    /// </summary>
    public interface ISaveFileDialog
    {
        string Filter { get; set; }

        string Title { get; set; }

        bool OverwritePrompt { get; set; }

        string FileName { get; set; }

        bool? ShowDialog();
    }
}
