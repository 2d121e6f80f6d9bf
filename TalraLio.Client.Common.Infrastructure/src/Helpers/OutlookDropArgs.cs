/*
 * Parallel lists of dropped file names and their in-memory contents, paired by index.
 */
using System.Collections.Generic;
using System.IO;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class OutlookDropArgs : IOutlookDropArgs
    {
        public List<string> FileNames { get; set; }
        public List<MemoryStream> FileContents { get; set; }
    }
}
