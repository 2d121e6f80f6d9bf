/*
 * Settings for a save-file dialog; OverwritePrompt starts true, so confirming before replacing an
 * existing file is on by default.
 */
using System.Collections.Generic;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class SaveFileDialogParameters : ISaveFileDialogParameters
    {
        public ICollection<string> AllowedFileTypes { get; set; }
        public string DefaultFileName { get; set; }
        public bool OverwritePrompt { get; set; } = true;
        public string Title { get; set; }
    }
}
