/*
 * Prism pub-sub event whose payload carries an event type, a list of add-ins and an optional
 * message, all fixed at construction.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System.Collections.Generic;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class AddInEventArgs<TAddIn>
    {
        public AddInEventArgs(AddInEventType type, List<TAddIn> addIns, string message = "")
        {
            // A null list becomes an empty one, so subscribers can enumerate AddIns without a null
            // check.
            this.AddIns = addIns ?? new List<TAddIn>();
            this.Event = type;
            this.Message = message;
        }

        public List<TAddIn> AddIns { get; private set; }

        public AddInEventType Event { get; private set; }

        public string Message { get; private set; }
    }

    public class AddInEvent<TAddin> : PubSubEvent<AddInEventArgs<TAddin>>
    {
    }
}
