using System.Collections.Generic;
using System.IO;
using TalraLio.Client.API.Common.Wrappers;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Reads what a drag and drop brought: files, links, Outlook items.
    /// </summary>
    public interface IDropHelper
    {
        IFileAccessor FileAccessor { get; }

        bool IsValidDrop { get; }

        bool IsValidUrlDrop { get; }

        bool IsOutlookFileDrop { get; }

        List<UrlDropDetails> GetUrlDrop();

        List<string> GetFilesDrop();

        List<string> GetOutlookFileNames();

        List<MemoryStream> GetOutlookFileContents();
    }
}
