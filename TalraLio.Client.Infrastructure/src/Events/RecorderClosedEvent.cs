/*
 * Prism event carrying a SaveChanges flag. The constructor defaults it to true, so a payload
 * created without arguments has SaveChanges set to true.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderClosedEventArgs
    {
        public RecorderClosedEventArgs(bool saveChanges = true)
        {
            SaveChanges = saveChanges;
        }

        public bool SaveChanges { get; private set; }
    }

    [ExcludeFromCodeCoverage]
    public class RecorderClosedEvent : PubSubEvent<RecorderClosedEventArgs>
    {
    }
}
