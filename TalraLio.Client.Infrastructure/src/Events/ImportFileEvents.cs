/*
 * Prism event describing an imported file: a dictation length, a file type string and a
 * confidential flag. All three are get-only and are set together in the only constructor, so every
 * payload carries all three values.
 */
using TalraLio.Core;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics.CodeAnalysis;


namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ImportFileEventArgs
    {
        public ImportFileEventArgs(int dictationLength, string fileType, bool confidential)
        {
            DictationLength = dictationLength;
            FileType = fileType;
            Confidential = confidential;
        }

        public int DictationLength { get; }
        public string FileType { get; }
        public bool Confidential { get; }
    }

    [ExcludeFromCodeCoverage]
    public class ImportFileEvent : PubSubEvent<ImportFileEventArgs>
    {

    }
}
