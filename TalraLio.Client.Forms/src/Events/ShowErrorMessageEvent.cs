/*
 * Defines a Prism pub-sub event whose payload describes a message to show: title, caption, content
 * of any type, a message type, an optional callback receiving an INotification, and
 * do-not-show-again check box settings.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Forms.Events
{
    public class ShowErrorMessageEventArgs
    {
        public string Title { get; set; }

        public string Caption { get; set; }

        public object Content { get; set; }

        public MessageType MessageType { get; set; }

        public Action<INotification> Callback { get; set; }

        public bool ShowDoNotShowAgainCheckBox { get; set; }

        public bool DoNotShowAgain { get; set; }

        public string DoNotShowMessage { get; set; }
    }

    public class ShowErrorMessageEvent : PubSubEvent<ShowErrorMessageEventArgs>
    {

    }
}
