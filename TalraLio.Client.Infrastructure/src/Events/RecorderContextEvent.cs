/*
 * Prism event carrying a RecorderContext and an IsInitializing flag. Both get-only properties are
 * set once in the constructor, and IsInitializing is false when the caller omits it.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderContextEvent : PubSubEvent<RecorderContextEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class RecorderContextEventArgs
    {
        public RecorderContextEventArgs(RecorderContext context, bool isInitializing = false)
        {
            Context = context;
            IsInitializing = isInitializing;
        }

        public RecorderContext Context { get; }

        public bool IsInitializing { get; }
    }
}
