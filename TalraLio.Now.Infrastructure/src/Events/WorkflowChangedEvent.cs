/*
 * Prism pub/sub event whose args carry a settable WorkflowId, Guid.Empty until assigned; the args
 * type is excluded from code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class WorkflowChangedEventArgs
    {
        public Guid WorkflowId { get; set; }
    }

    public class WorkflowChangedEvent : PubSubEvent<WorkflowChangedEventArgs>
    {
    }
}
