/*
 * Applies sync and resync messages to local data. Each message is converted into a header and
 * content, checked against the stored timestamp, optionally filtered, and then handed to the
 * update handler. Both entry points share one private path that brackets the work with a start
 * event and a complete event. Only a message that finishes without error is reported to the
 * payload tracker, and failures are logged and rethrown to the caller.
 */
using System;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.SignalR;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using SyncHeader = TalraLio.Client.API.Data.Model.SyncHeader;

namespace TalraLio.Client.API.Synchronisation
{
    internal class SyncDataWorker : ISyncDataWorker
    {
        private readonly ILogger _logger;
        private readonly ISyncDataConverter _syncDataConverter;
        private readonly ISyncUpdateHandler _syncUpdateHandler;
        private readonly INotificationService _notificationService;
        private readonly IContentFilter _contentFilter;
        private readonly ISyncPayloadMeasurementTracker _payloadTracker;

        public SyncDataWorker(ISyncDataConverter syncDataConverter, ISyncUpdateHandler syncUpdateHandler, ILogger logger,
            INotificationService notificationService, IContentFilter contentFilter, IResponseNotifier responseNotifier,
            ISyncPayloadMeasurementTracker payloadTracker)
        {
            // Checked by hand because the logger is passed through ForContext below rather than
            // stored as given.
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (responseNotifier == null)
            {
                throw new ArgumentNullException(nameof(responseNotifier));
            }

            _syncDataConverter = syncDataConverter ?? throw new ArgumentNullException(nameof(syncDataConverter));
            _syncUpdateHandler = syncUpdateHandler ?? throw new ArgumentNullException(nameof(syncUpdateHandler));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            // The content filter is optional; when it is null, content is applied unfiltered.
            _contentFilter = contentFilter;
            _payloadTracker = payloadTracker ?? throw new ArgumentNullException(nameof(payloadTracker));

            _logger = logger.ForContext(typeof(SyncDataWorker));
        }

        public void ProcessResyncMessage(ReSyncMessage message, UserInfo userInfo)
        {
            try
            {
                // Conversion happens before anything is logged, so a conversion failure shows up
                // only through the error log in the catch.
                var header = _syncDataConverter.GetSyncHeader(message.Header, userInfo);
                var syncContent = _syncDataConverter.GetContent(message.Data, userInfo);

                _logger.Verbose("Process ReSync message: {@Message}", message);

                var contentSizeBytes = ProcessMessage(header, syncContent);
                // Reached only when processing succeeds. The value passed is the TimeSpan from the
                // update handler, or zero for an ignored message.
                _payloadTracker.Complete(message, contentSizeBytes);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to process re-sync message");
                // Rethrown with its original stack, so the caller decides what the failure means.
                throw;
            }
        }

        public void ProcessSyncMessage(SyncMessage message, UserInfo userInfo)
        {
            try
            {
                var header = _syncDataConverter.GetSyncHeader(message.Header, userInfo);
                var syncContent = _syncDataConverter.GetContent(message.Data, userInfo);

                _logger.Verbose("Process Sync message: {@Message}", message);

                var contentSizeBytes = ProcessMessage(header, syncContent);
                _payloadTracker.Complete(message, contentSizeBytes);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to process sync message");
                throw;
            }
        }

        private TimeSpan ProcessMessage(SyncHeader header, SyncContent syncContent)
        {
            try
            {
                var existingTimestamps = _syncUpdateHandler.GetExistingTimestamps();
                // A message is applied only if it is strictly newer. With a stored timestamp of
                // 120, a header timestamp of 120 is skipped and 121 is applied. When no timestamps
                // are stored, every message is applied.
                if (existingTimestamps != null && existingTimestamps.Timestamp >= header.Timestamp)
                {
                    _logger.Debug(
                        "Sync message ignored, existing timestamp {TimeStamp} is greater than received timestamp {HeaderTimestamp}",
                        existingTimestamps.Timestamp, header.Timestamp);
                    return TimeSpan.Zero;
                }

                // The start event carries the timestamp from before the update, or 0 when none is
                // stored. It is not published for an ignored message.
                _notificationService.Publish<SynchronisationEvent, SyncEventPayload>(new SyncEventPayload
                {
                    Timestamp = (int)(existingTimestamps?.Timestamp ?? 0)
                }, false);

                _contentFilter?.Filter(syncContent);

                return _syncUpdateHandler.Update(new SyncUpdate(header, syncContent));
            }
            finally
            {
                // Runs on every path, including an ignored message or a thrown exception, so
                // listeners always receive a complete event. The timestamps are read again so the
                // event reports the value after any update.
                var timestamps = _syncUpdateHandler.GetExistingTimestamps();
                _notificationService.Publish<SynchronisationEventComplete, SyncEventPayload>(new SyncEventPayload
                    {
                        Timestamp = (int)(timestamps?.Timestamp ?? 0)
                    }
                , false);
            }
        }
    }
}
