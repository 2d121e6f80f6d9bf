/*
 * Prism event carrying a nullable author id, so a payload can carry no selection at all. Both
 * types are excluded from coverage.
 */
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ImportAuthorSearchClosingEventArgs
    {
        public Guid? SelectedAuthorId { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class ImportAuthorSearchClosingEvent : PubSubEvent<ImportAuthorSearchClosingEventArgs>
    {

    }
}
