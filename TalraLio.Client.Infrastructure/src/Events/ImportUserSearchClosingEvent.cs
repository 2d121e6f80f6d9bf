/*
 * Prism event carrying a nullable user id, so a payload can carry no selection at all. Both types
 * are excluded from coverage.
 */
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ImportUserSearchClosingEventArgs
    {
        public Guid? SelectedUserId { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class ImportUserSearchClosingEvent : PubSubEvent<ImportUserSearchClosingEventArgs>
    {

    }
}
