namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// A file open dialog: set it up, show it, read the chosen files.
    /// </summary>
    public interface IOpenFileDialog
    {
        string Filter { get; set; }

        bool Multiselect { get; set; }

        string Title { get; set; }

        string FileName { get; }

        string[] FileNames { get; }

        bool? ShowDialog();
    }
}
