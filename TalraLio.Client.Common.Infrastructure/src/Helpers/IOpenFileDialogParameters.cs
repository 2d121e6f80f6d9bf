using System.Collections.Generic;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// What an open file dialog shows and allows.
    /// </summary>
    public interface IOpenFileDialogParameters
    {
        string Title { get; set; }

        bool MultipleSelect { get; set; }

        ICollection<string> AllowedFileTypes { get; set; }
    }
}
