/*
 * Runs one synchronisation message through parsing, filtering and applying, and announces the
 * start and end on the notification service. ProcessMessage parses the header first and stops
 * early for a message without one. It then publishes a start event carrying the currently stored
 * timestamp, parses and optionally filters the content, and hands header and content together to
 * the update handler. Responses skip all of this and go straight to the response notifier.
 */
using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Logging.Extensions;


namespace TalraLio.Client.API.Synchronisation
{
    internal class MessageProcessor : IMessageProcessor
    {
        private readonly ILogger _logger;
        private readonly IMessageParser _messageParser;
        private readonly ISyncUpdateHandler _syncUpdateHandler;
        private readonly INotificationService _notificationService;
        private readonly IContentFilter _contentFilter;
        private readonly IResponseNotifier _responseNotifier;


        public MessageProcessor(
            IMessageParser messageParser,
            ISyncUpdateHandler syncUpdateHandler,
            ILogger logger,
            INotificationService notificationService,
            IContentFilter contentFilter,
            IResponseNotifier responseNotifier)
        {
            if (messageParser == null)
            {
                throw new ArgumentNullException(nameof(messageParser));
            }
            if (syncUpdateHandler == null)
            {
                throw new ArgumentNullException(nameof(syncUpdateHandler));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (notificationService == null)
            {
                throw new ArgumentNullException(nameof(notificationService));
            }
            if (responseNotifier == null)
            {
                throw new ArgumentNullException(nameof(responseNotifier));
            }

            _messageParser = messageParser;
            _syncUpdateHandler = syncUpdateHandler;
            _logger = logger.ForContext(typeof(MessageProcessor));
            _notificationService = notificationService;
            // This may be null, in which case ProcessMessage skips filtering.
            _contentFilter = contentFilter;
            _responseNotifier = responseNotifier;
        }


        public void ProcessResponse(long id, string xml)
        {
            _responseNotifier.NotifyMessageReceieved(id, xml);
        }
        public void ProcessMessage(string message)
        {
            if (String.IsNullOrEmpty(message))
            {
                return;
            }

            _logger.Verbose("ProcessMessage - Content: {Message}", message);
            try
            {
                // A null header means the root element is not Update. Returning here still runs
                // the finally block, so a completion event is published without a start event.
                var header = _messageParser.GetHeader(message);
                if (header == null)
                {
                    return;
                }

                var existingTimestamps = _syncUpdateHandler.GetExistingTimestamps();

                // Published before the content is parsed, so subscribers see the start even if
                // parsing later fails. With no stored timestamps the payload carries 0; otherwise
                // the stored value is converted to int.
                _notificationService.Publish<SynchronisationEvent, SyncEventPayload>(new SyncEventPayload() { Timestamp = existingTimestamps == null ? 0 : (int)existingTimestamps.Timestamp }, false);

                var content = _messageParser.GetContent(message);
                if (content == null)
                {
                    return;
                }

                _contentFilter?.Filter(content);

                // The handler receives header and content together, and only after both parsed and
                // the filter ran.
                _syncUpdateHandler.Update(new SyncUpdate(header, content));

            }
            catch (Exception ex)
            {
                // Logs the full message text with the error, then rethrows so the caller decides
                // what the failure means.
                _logger.Error("Failed to process synchronisation message " + message + ", error: " + ex.Message);
                throw;
            }
            finally
            {
                // Timestamps are read again here, so the completion payload reflects any change
                // the update made to them.
                var existingTimestamps = _syncUpdateHandler.GetExistingTimestamps();

                _notificationService.Publish<SynchronisationEventComplete, SyncEventPayload>(new SyncEventPayload() { Timestamp = existingTimestamps == null ? 0 : (int)existingTimestamps.Timestamp }, false);

            }

        }



    }
}
