/*
 * Carries one server message id and its decompressed XML text; SessionServiceCallback.OnMessage
 * raises it.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;

    internal class MessageEventArgs : EventArgs
    {
        public long Id { get; private set; }

        public string Message { get; private set; }

        public MessageEventArgs(long id, string xmlMessage)
        {
            this.Id = id;
            Message = xmlMessage;
        }
    }
}
