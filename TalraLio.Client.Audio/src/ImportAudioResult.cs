/*
 * Plain data holder for an import's outcome: confidentiality flag, error code, length and
 * resulting file path.
 */
using TalraLio.Core;

namespace TalraLio.Client.Audio
{
    public class ImportAudioResult
    {
        public bool Confidential { get; set; }
        public ErrorCode ErrorCode { get; set; }
        public int DictationLength { get; set; }
        public string SelmeriaFilePath { get; set; }
    }
}
