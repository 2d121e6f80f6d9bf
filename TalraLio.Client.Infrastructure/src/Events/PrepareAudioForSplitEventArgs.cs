/*
 * Payload holding only the task whose audio is to be prepared for splitting.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Models;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class PrepareAudioForSplitEventArgs
    {
        public ITaskViewModel Task { get; set; }
    }
}
