/*
 * Carries a server response for a message id: an integer message type and the decompressed text,
 * as SessionServiceCallback.OnResponse raises it.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using System.Collections.Concurrent;

    internal class ResponseEventArgs : EventArgs
    {
        public long Id { get; private set; }

        public int Type { get; private set; }

        public string Message { get; private set; }

        public ResponseEventArgs(long id, int type, string message)
        {
            this.Id = id;
            this.Message = message;
            this.Type = type;
        }
    }
}
