/*
 * Defines a Prism pub-sub event whose payload bundles an untyped value, a string naming where it
 * was raised and a Guid.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.DesignerEvents
{
    public class ValidateFieldsEventArgs
    {
        public ValidateFieldsEventArgs(string raisedFrom, object text, Guid id)
        {
            Text = text;
            RaisedFrom = raisedFrom;
            Id = id;
        }

        public object Text { get; set; }

        public string RaisedFrom { get; set; }

        public Guid Id { get; set; }
    }

    public class ValidateFieldsEvent : PubSubEvent<ValidateFieldsEventArgs>
    {
    }
}
