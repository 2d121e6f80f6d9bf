/*
 * Payload pairing a task with the path of the WAV file that is ready for splitting.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class AudioReadyForSplitEventArgs
    {
        public ITaskViewModel Task { get; set; }
        public string WavFilePath { get; set; }
    }
}
