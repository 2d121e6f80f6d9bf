/*
 * Priority service that adds online-only server queries and change events for priorities to the
 * inherited reads. The constructor subscribes to the notification service's added, updated and
 * deleted priority events. When the matching public event has subscribers, each notification is
 * converted by the update processor and raised through FireAsync on the task factory. Reads
 * through GetBy and GetById always load the description and language texts, and the server queries
 * need an active session and report any worker failure as ServerUnavailable.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Processors;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services
{
    internal class PriorityService : BaseService<Data.Model.Priority, Model.Priority>, IPriorityService
    {
        private readonly IPriorityUpdateProcessor _priorityUpdateProcessor;

        private readonly ISessionInfo _sessionInfo;

        private readonly IPriorityWorker _priorityWorker;

        public PriorityService(
            INotificationService notificationService,
            IPriorityUpdateProcessor priorityUpdateProcessor,
            IPriorityWorker priorityWorker,
            TaskFactory taskFactory,
            ISessionInfo sessionInfo) : base(priorityWorker,taskFactory)
        {
            _priorityUpdateProcessor = priorityUpdateProcessor;
            _priorityWorker = priorityWorker;
            _sessionInfo = sessionInfo ?? throw new ArgumentNullException(nameof(sessionInfo));
            // Subscribing in the constructor means notifications can arrive as soon as
            // construction ends, and every field the handlers use is already set by then.
            Subscribe(notificationService);
        }

        private void Subscribe(INotificationService notificationService)
        {
            notificationService.Subscribe<ModelsAddedEvent<Data.Model.Priority>, ModelsAddedEventArgs<Data.Model.Priority>>(OnPrioritiesAdded);
            notificationService.Subscribe<ModelsUpdatedEvent<Data.Model.Priority>, ModelsUpdatedEventArgs<Data.Model.Priority>>(OnPrioritiesUpdated);
            notificationService.Subscribe<ModelsDeletedEvent<Data.Model.Priority>, ModelsDeletedEventArgs<Data.Model.Priority>>(OnPrioritiesDeleted);
        }
        
        public override Model.Priority GetBy(System.Linq.Expressions.Expression<Func<Data.Model.Priority, bool>> expression,
            params System.Linq.Expressions.Expression<Func<Data.Model.Priority, object>>[] includes)
        {
            // The includes passed by the caller are not forwarded; DescriptionText and
            // LanguageText are always the two included.
            return base.GetBy(expression, x => x.DescriptionText, x => x.LanguageText);
        }

        public override Model.Priority GetById(Guid itemId)
        {
            // Routing through the overridden GetBy gives lookups by id the same two text includes.
            return GetBy(x => x.Id == itemId);
        }

        public async Task<QueryResult<Model.Priority>> GetPriorities(FilteredQueryParameters filteredQueryParameters)
        {
            // Connectivity is checked before the argument, so a null filter while offline yields
            // NoConnection rather than ArgumentNullException.
            if (Online() == false)
            {
                throw new ApiException(ErrorCode.NoConnection);
            }

            if (filteredQueryParameters == null)
            {
                throw new ArgumentNullException(nameof(filteredQueryParameters));
            }
            
            try
            {
                return await _priorityWorker.GetPriorities(filteredQueryParameters);
            }
            catch
            {
                // The bare catch also takes an ApiException or a cancellation from the worker, so
                // every failure reaches the caller as ServerUnavailable and the original exception
                // is not attached.
                throw new ApiException(ErrorCode.ServerUnavailable);
            }
        }

        public async Task<Model.Priority> GetPriority(Guid priorityId)
        {
            if (Online() == false)
            {
                throw new ApiException(ErrorCode.NoConnection);
            }

            try
            {
                return await _priorityWorker.GetPriority(priorityId);
            }
            catch
            {
                throw new ApiException(ErrorCode.ServerUnavailable);
            }
        }

        public event PrioritiesAddedHandler PrioritiesAdded;

        public event PrioritiesUpdatedHandler PrioritiesUpdated;

        public event PrioritiesDeletedHandler PrioritiesDeleted;

        private void OnPrioritiesDeleted(ModelsDeletedEventArgs<Data.Model.Priority> priorities)
        {
            if (PrioritiesDeleted != null)
            {
                // The processor call and the event raise both run inside the queued action, so
                // converting the removed models happens on the task factory rather than in the
                // notification callback.
                FireAsync(() => PrioritiesDeleted(this, _priorityUpdateProcessor.ProcessRemoved(priorities.ModelsDeleted)));
            }
        }

        private void OnPrioritiesUpdated(ModelsUpdatedEventArgs<Data.Model.Priority> payloads)
        {
            if (PrioritiesUpdated != null)
            {
                FireAsync(() => PrioritiesUpdated(this, _priorityUpdateProcessor.ProcessUpdated(payloads.ModelsUpdated)));
            }
        }

        private void OnPrioritiesAdded(ModelsAddedEventArgs<Data.Model.Priority> priorities)
        {
            if (PrioritiesAdded != null)
            {
                FireAsync(() => PrioritiesAdded(this, _priorityUpdateProcessor.ProcessAdded(priorities.ModelsAdded)));
            }
        }

        private bool Online()
        {
            // Only State.Active counts as online; any other session state, Connected included,
            // makes the queries throw NoConnection.
            return _sessionInfo != null && _sessionInfo.State == State.Active;
        }
    }
}
