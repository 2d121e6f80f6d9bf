/*
 * Settings for an open-file dialog: title, whether several files may be picked, and allowed file
 * types.
 */
using System.Collections.Generic;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class OpenFileDialogParameters : IOpenFileDialogParameters
    {
        public string Title { get; set; }
        public bool MultipleSelect { get; set; }
        public ICollection<string> AllowedFileTypes { get; set; }
    }
}
