using System.Collections.Generic;
using System.IO;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Files dropped from Outlook: their names and contents, in the same order.
    /// </summary>
    public interface IOutlookDropArgs
    {
        List<string> FileNames { get; set; }

        List<MemoryStream> FileContents { get; set; }
    }
}
