/*
 * Prism event with an empty payload class, so publishing it only signals. Both types are excluded
 * from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class CloseRecorderEventArgs
    {
        public CloseRecorderEventArgs()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class CloseRecorderEvent : PubSubEvent<CloseRecorderEventArgs>
    {
    }
}
