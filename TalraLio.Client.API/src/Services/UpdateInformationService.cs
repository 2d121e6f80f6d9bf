/*
 * Relays update and synchronisation notifications to its own events. On construction it subscribes
 * to update started, update complete, sync started and sync completed events. Each handler
 * re-raises the update payload, or for sync only its timestamp, with this service as sender.
 */
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Services
{
    internal class UpdateInformationService : IUpdateInformationService
    {
        /// <summary>
        /// Each event starts with a no-op handler, so raising it works even when nobody has
        /// subscribed.
        /// </summary>
        public event UpdateStartedHandler UpdateStarted = (a, b) => { };

        public event UpdateCompleteHandler UpdateComplete = (a, b) => { };

        public event SyncCompletedHandler SyncCompleted = (a, b) => { };

        public event SyncStartedHandler SyncStarted= (a, b) => { };

        public UpdateInformationService(INotificationService notificationService)
        {
            notificationService.Subscribe<UpdateStartedEvent, UpdatePayload>(OnUpdateStarted);
            notificationService.Subscribe<UpdateCompleteEvent, UpdatePayload>(OnUpdateComplete);

            notificationService.Subscribe<SynchronisationEvent, SyncEventPayload > (OnSyncStarted);
            notificationService.Subscribe<SynchronisationEventComplete, SyncEventPayload >(OnSyncCompleted);
        }

        private void OnUpdateComplete(UpdatePayload update)
        {
            UpdateComplete?.Invoke(this, update);
        }

        private void OnUpdateStarted(UpdatePayload update)
        {
            UpdateStarted?.Invoke(this, update);
        }

        private void OnSyncCompleted(SyncEventPayload payload)
        {
            // Only the payload's Timestamp is passed on; the rest of the sync payload is dropped.
            SyncCompleted?.Invoke(this, payload.Timestamp);
        }

        private void OnSyncStarted(SyncEventPayload payload)
        {
            SyncStarted?.Invoke(this, payload.Timestamp);
        }
    }
}
