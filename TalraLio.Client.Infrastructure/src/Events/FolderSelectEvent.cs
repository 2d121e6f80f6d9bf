/*
 * Two Prism events: FolderSelectedEvent carries a whole Folder model, while FolderSelectEvent
 * carries only a Guid.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Infrastructure.Events
{
    public class FolderSelectedEvent : PubSubEvent<TalraLio.Client.API.Model.Folder>
    {
        public FolderSelectedEvent() : base()
        {

        }
    }

    public class FolderSelectEvent : PubSubEvent<Guid>
    {

    }
}
