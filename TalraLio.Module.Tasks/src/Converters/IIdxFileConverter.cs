/*
 * Declares converting an idx XML string into a KaraokeTimeline.
 */
using TalraLio.Module.Tasks.Models;

namespace TalraLio.Module.Tasks.Converters
{
    internal interface IIdxFileConverter  
    {
        KaraokeTimeline ConvertToKaraokeTimeline(string idxXml);
    }
}
