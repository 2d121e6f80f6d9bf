/*
 * Receives callbacks from the server connection. It decompresses message and response payloads and
 * raises them as MessageEventArgs or ResponseEventArgs. When the connection is closing, it raises
 * OnDisconnect. File download and upload callbacks do nothing here.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using System.ServiceModel;
    using TalraLio.Client.API.Comms.Session.Helper;
    using TalraLio.WcfComms.Common.Interfaces;

    /// <summary>
    /// Callbacks run on the channel's threads rather than a captured synchronization context.
    /// ConcurrencyMode.Single handles one callback at a time on this instance.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Single)]
    internal class SessionServiceCallback : ISessionServiceCallback, IBhSessionCallback, IConnectionEvents
    {
        private readonly IMessageDecompressor _messageDecompressor;

        public virtual event MessageReceivedHandler OnMessageReceived;

        public virtual event ResponseReceivedHandler OnResponseReceived;
        /// <summary>
        /// Starts with an empty handler so that OnConnectionClosing can invoke it without a null
        /// check.
        /// </summary>
        public virtual event Action OnDisconnect = () => { };

        public SessionServiceCallback(IMessageDecompressor messageDecompressor)
        {
            _messageDecompressor = messageDecompressor;
        }

        public virtual void OnConnectionClosing()
        {
            OnDisconnect();
        }

        public virtual void OnDownloadFile(long messageId, Guid fileGuid, string fileName)
        {
        }

        public virtual void OnMessage(long messageId, string xmlMessage)
        {
            // The payload is decompressed before any handler sees it, so subscribers receive plain
            // text.
            var message = _messageDecompressor.Decompress(xmlMessage);
            
            OnMessageReceived?.Invoke(
                this, new MessageEventArgs(messageId, message));
        }

        public virtual void OnResponse(long messageId, int messageType, string xmlMessage)
        {
            var message = _messageDecompressor.Decompress(xmlMessage);

            OnResponseReceived?.Invoke(
                this, new ResponseEventArgs(messageId, messageType, message));
        }

        public virtual void OnUploadFile(long messageId, Guid fileGuid, string fileName)
        {
        }
    }
}
