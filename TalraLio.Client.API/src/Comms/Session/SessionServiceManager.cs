/*
 * Runs one session over a channel made by the service factory and pairs outgoing commands with
 * their replies. DoCommand gives each command a rising id and sends it. For a synchronous command
 * the id is registered with the response notifier first, and the call then blocks until a reply, a
 * timeout, or the _disconnected event set by Close. Inbound callbacks go to the message processor,
 * but data messages are dropped while a resync is awaited, apart from those carrying the resync
 * command's id. StartSession must run before DoCommand, which otherwise throws
 * DisconnectedException. Close tears the channel down and raises OnDisconnect.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using TalraLio.Client.API.Comms.Session.Commands;
using TalraLio.Client.API.Comms.Session.Responses;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Synchronisation;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.WcfComms.Common.Interfaces;

namespace TalraLio.Client.API.Comms.Session
{
    internal class SessionServiceManager : ISessionServiceManager, IConnectionEvents
    {
        #region Internal class(es)

        /// <summary>
        /// Thread-safe id source. The counter starts at -1, so the first GetId returns 0; after
        /// Reset the next id is 1.
        /// </summary>
        internal class MessageIdProvider
        {
            private long _id = -1;

            public long GetId()
            {
                return Interlocked.Increment(ref _id);
            }

            public void Reset()
            {
                Interlocked.Exchange(ref _id, 0);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when our connection to the server is disconnected
        /// </summary>
        public event Action OnDisconnect = () => { };

        #endregion

        private readonly IServiceFactory<IBhSessionService> _sessionServiceFactory;
        private readonly ISecurityTokenProvider _securityTokenProvider;
        private readonly ISessionServiceCallback _sessionCallback;
        private readonly IResponseNotifier _responseNotifier;
        private readonly IMessageProcessorAsync _messageProcessor;
        private readonly IMessageValidator _messageValidator;
        private readonly Data.INotificationQueue _notificationQueue;
        private readonly ILogger _logger;
        /// <summary>
        /// Static, so one lock is shared by every instance; it is held only while AwaitResync
        /// updates the two resync fields.
        /// </summary>
        private static readonly object _activeLock = new object();
        private readonly MessageIdProvider _messageIdProvider = new MessageIdProvider();
        /// <summary>
        /// Set by Close and reset by StartSession. WaitForMessage watches it so a blocked
        /// synchronous command stops waiting once the session closes.
        /// </summary>
        private readonly ManualResetEvent _disconnected = new ManualResetEvent(false);
        /// <summary>
        /// -1 means no resync is pending; ids start at 0, so -1 never matches a real message.
        /// </summary>
        private long _resyncMessageId = -1;
        /// <summary>
        /// Starts true, so data messages are dropped from the first connection until a resync
        /// response arrives.
        /// </summary>
        private bool _awaitResync;

        private IBhSessionService _sessionService;

        public SessionServiceManager(
            IServiceFactory<IBhSessionService> sessionServiceFactory,
            ISessionServiceCallback sessionCallback,
            IResponseNotifier responseNotifier,
            IMessageValidator messageValidator,
            IMessageProcessorAsync messageProcessor,
            Data.INotificationQueue notificationQueue,
            ISecurityTokenProvider securityTokenProvider,
            ILogger logger
        )
        {
            _logger = logger?.ForContext(typeof(SessionServiceManager)) ?? throw new ArgumentNullException(nameof(logger));

            _responseNotifier = responseNotifier ?? throw new ArgumentNullException(nameof(responseNotifier));
            _messageValidator = messageValidator ?? throw new ArgumentNullException(nameof(messageValidator));
            _sessionServiceFactory = sessionServiceFactory ?? throw new ArgumentNullException(nameof(sessionServiceFactory));
            _sessionCallback = sessionCallback ?? throw new ArgumentNullException(nameof(sessionCallback));
            _messageProcessor = messageProcessor ?? throw new ArgumentNullException(nameof(messageProcessor));
            _notificationQueue = notificationQueue ?? throw new ArgumentNullException(nameof(notificationQueue));
            _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));

            _sessionCallback.OnResponseReceived += OnResponseReceived;
            _sessionCallback.OnMessageReceived += OnMessageReceived;

            // Passing a reference to the Close method
            ((IConnectionEvents) _sessionCallback).OnDisconnect += () => Close();
            _messageProcessor.ProcessingFailed += OnMessageProcessingFailed;
            _awaitResync = true;
        }

        /// <summary>
        /// Order matters: the channel is created and the local processor and queue are started
        /// before the remote session starts. The Faulted handler is attached next, and the
        /// disconnected event is cleared last, so later waits are not ended at once. Any failure
        /// closes the channel and rethrows the original exception.
        /// </summary>
        public void StartSession()
        {
            try
            {
                _sessionService = _sessionServiceFactory.Create((SessionServiceCallback)_sessionCallback, _securityTokenProvider);
                _messageProcessor.Start();
                _notificationQueue.Start();
                _sessionService.StartSession();

                this.UpdateFaultHandler(true);
                _disconnected.Reset();
            }
            catch
            {
                this.Close();
                throw;
            }
        }

        // Used to validated the _sessionService is still active
        public void PingSession()
        {
            if (_sessionService != null)
            {
                try
                {
                    _sessionService.PingSession();
                }
                catch
                {
                    Close();
                    throw;
                }
            }
        }

        /// <summary>
        /// A failing remote StopSession is swallowed so that Close still runs. The processor and
        /// queue are stopped even when there was no session.
        /// </summary>
        public void StopSession()
        {
            if (_sessionService != null)
            {
                try
                {
                    _sessionService.StopSession();
                }
                catch (Exception)
                {
                    // Ignored
                }
                Close();
            }

            _messageProcessor.Stop();
            _notificationQueue.Stop();
        }

        public IResponse DoCommand(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (_sessionService == null)
            {
                throw new DisconnectedException();
            }

            var id = _messageIdProvider.GetId();

            // The id is recorded before sending so that the reply handlers can recognise the
            // resync reply and its data messages.
            if (command.Type == MessageType.Resync)
            {
                _logger.Debug("SessionServiceManager::DoCommand - MessageId: {MessageId} Type: {CommandType)} Command:{Command}", id, Enum.GetName(typeof(MessageType), command.Type), command.GetCommand());
                _resyncMessageId = id;            
            }

            // Asynchronous commands get back an empty, unloaded response object at once.
            if (!command.IsSynchronous())
            {
                SendMessage(command, id);
                return command.GetResponse();
            }

            // We have to register *before* we send the message, otherwise client recieves the response
            // but can't pair it with the command to return to caller
            _responseNotifier.RegisterMessageId(id);
            SendMessage(command, id);
            var response = GetCommandResponse(command, id);

            // A logon reply also configures the message validator with the session details it
            // carries.
            if (response is LogonResponse logonResponse && _messageValidator != null)
            {
                _messageValidator.Configure(logonResponse);
            }

            return response;
        }

        /// <summary>
        /// Blocks on the notifier. Aborted becomes DisconnectedException without closing again, and
        /// Timeout closes the session first. Any other result is loaded into the command's response
        /// object. An unsuccessful response is logged and returned, not thrown, while a load that
        /// throws closes the session and raises CommandException.
        /// </summary>
        private IResponse GetCommandResponse(ICommand command, long id)
        {
            IResponse response = null;

            var result = _responseNotifier.WaitForMessage(id, _disconnected);

            switch (result.WaitResult)
            {
                case WaitResult.Aborted:
                    _logger.Debug("SessionServiceManager::GetCommandResponse - Abort, MessageId: {MessageId} Type: {CommandType}", id, Enum.GetName(typeof(MessageType), command.Type));
                    throw new DisconnectedException();

                case WaitResult.Timeout:
                    _logger.Debug("SessionServiceManager::GetCommandResponse - Timeout, MessageId: {MessageId} Type: {CommandType}", id, Enum.GetName(typeof(MessageType), command.Type));
                    this.CloseSessionAndThrow<DisconnectedException>();
                    break;
            }

            try
            {
                response = command.GetResponse();
                response.Load(result.Message);
                if (!response.Successful)
                {
                    _logger.Debug("CommandResponse not successful, Response: {Message}", result.Message);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "SessionServiceManager::GetCommandResponse - Failed to process response.");
                this.CloseSessionAndThrow<CommandException>();
            }

            return response;
        }

        private void SendMessage(ICommand command, long id)
        {
            try
            {
                // The message type travels as its int value, next to the id and the command text.
                _sessionService.ProcessMessage(id, (int) command.Type, command.GetCommand());
            }
            catch (Exception e)
            {
                _logger.Error(e, "SessionServiceManager::SendMessage - Failed to process message");
                // Every send failure, whatever its type, closes the session and becomes
                // DisconnectedException.
                this.CloseSessionAndThrow<DisconnectedException>();
            }
        }

        /// <summary>
        /// Example: while awaiting a resync whose id is 5, a message with id 5 is processed and one
        /// with id 3 is dropped; once the resync completes, every message is processed.
        /// </summary>
        private void OnMessageReceived(object sender, MessageEventArgs args)
        {
            if (_resyncMessageId == args.Id)
            {
                _logger.Debug("SessionServiceManager::OnMessageReceived - ReSync message received, Id: {SyncId} Length: {MessageLength}", args.Id, args.Message.Length);
            }

            // Prevent data change notifications being sent until after the resync process has completed.
            if (!_awaitResync || _resyncMessageId == args.Id)
            {
                _messageProcessor.ProcessMessage(args.Message);
            }
            else
            {
                _logger.Debug("SessionServiceManager::OnMessageReceived - Message purged pending resync, Id:{SyncId}", args.Id);
            }
        }

        /// <summary>
        /// The resync wait is cleared before the processor gets the reply, so data messages after
        /// it are no longer dropped. Every response, the resync one included, still goes to the
        /// processor.
        /// </summary>
        private void OnResponseReceived(object sender, ResponseEventArgs args)
        {
            if (_resyncMessageId == args.Id)
            {
                _logger.Debug("SessionServiceManager::OnResponseReceived - Connection active, resync completed");
                AwaitResync(false);
            }

            _messageProcessor.ProcessResponse(args.Id, args.Message);
        }

        /// <summary>
        /// Clearing the wait also resets the resync id to -1, so later ids cannot match a finished
        /// resync. Setting it again keeps the old id.
        /// </summary>
        private void AwaitResync(bool awaitResync)
        {
            lock (_activeLock)
            {
                _logger.Debug("AwaitResync - {AwaitingSync}", awaitResync);

                _awaitResync = awaitResync;
                if (!_awaitResync)
                {
                    _resyncMessageId = -1;
                }
            }
        }

        /// <summary>
        /// The constraint means any T, CommandException included, is a DisconnectedException. This
        /// method always throws after closing.
        /// </summary>
        private void CloseSessionAndThrow<T>() where T : DisconnectedException, new()
        {
            Close();

            throw new T();
        }

        private void OnMessageProcessingFailed()
        {
            Close();
        }

        /// <summary>
        /// Close our connection to the sync WCF instance on the server
        /// </summary>
        /// <remarks>
        /// Not responsible for notifying of disconnection,
        /// the caller should notify the Disconnected event after changing
        /// the required state
        /// </remarks>
        /// 
        public void Close(bool gracefully = true)
        {
            if (_sessionService is IClientChannel channel)
            {
                if (channel.State != CommunicationState.Closed)
                {
                    if (channel.State != CommunicationState.Faulted && gracefully)
                    {
                        try
                        {
                            channel.Close();
                        }
                        catch
                        {
                            channel.Abort();
                        }
                    }
                    else
                    {
                        channel.Abort();
                    }
                }
                _sessionService = null;
                // Setting the event releases any command blocked in GetCommandResponse.
                _disconnected.Set();
                OnDisconnect();

                // Re-arms the resync wait so notifications are dropped until the next session's
                // resync completes.
                this.AwaitResync(true);
            }
        }

        private void OnSessionFaulted(object sender, EventArgs e)
        {
            // The handler is detached before closing so this channel cannot call it again.
            this.UpdateFaultHandler(false);
            this.Close();
        }

        private void UpdateFaultHandler(bool subscribe)
        {
            if (_sessionService is IClientChannel c)
            {
                if(subscribe)
                {
                    c.Faulted += this.OnSessionFaulted;
                }
                else
                {
                    c.Faulted -= this.OnSessionFaulted;
                }
            }
        }
    }
}
