using System.Collections.Generic;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// What a save file dialog shows and allows.
    /// </summary>
    public interface ISaveFileDialogParameters
    {
        ICollection<string> AllowedFileTypes { get; set; }

        string DefaultFileName { get; set; }

        bool OverwritePrompt { get; set; }

        string Title { get; set; }
    }
}
