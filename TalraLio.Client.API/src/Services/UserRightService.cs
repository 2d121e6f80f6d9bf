using TalraLio.Client.API.Common.Events;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using TalraLio.Client.API.Data.Events;
using System.Threading.Tasks;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using WorkerUserRight = TalraLio.Client.API.Data.Model.UserRight;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// UserRight class to user rights
    /// </summary>
    internal class UserRightService : BaseService<WorkerUserRight, UserRight>, IUserRightService
    {
        #region private properties

        /// <summary>
        /// Guards _rightsMap, which is written from notification handlers and from lookups in
        /// UserHasRight on other threads.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Cache of right id to granted flag: true after add or update notifications, false after
        /// delete, and filled lazily on first lookup.
        /// </summary>
        private readonly Dictionary<Guid, bool> _rightsMap;
        private readonly IUserRightWorker _userRightWorker;

        #endregion private properties

        #region events

        public event RightsModifiedHandler RightsModified;

        #endregion events

        #region public members
        /// <summary>
        /// Constructor for User Rights
        /// </summary>
        public UserRightService(IUserRightWorker userRightWorker, 
            System.Threading.Tasks.TaskFactory taskFactory, 
            INotificationService notificationService)
            : base(userRightWorker,  taskFactory)
        {
            _userRightWorker = userRightWorker;
            // Subscription happens before _rightsMap is assigned, so a notification raised during
            // Subscribe would hit a null map.
            Subscribe(notificationService);
            _rightsMap = new Dictionary<Guid, bool>();
        }

        /// <summary>
        /// Subscribe to notifications about UserRights
        /// </summary>
        /// <param name="notificationService"></param>
        private void Subscribe(INotificationService notificationService)
        {
            notificationService.Subscribe<ModelsAddedEvent<WorkerUserRight>, ModelsAddedEventArgs<WorkerUserRight>>(
                OnRightsAdded);
            notificationService.Subscribe<ModelsUpdatedEvent<WorkerUserRight>, ModelsUpdatedEventArgs<WorkerUserRight>>(
                OnRightsUpdated);
            notificationService.Subscribe<ModelsDeletedEvent<WorkerUserRight>, ModelsDeletedEventArgs<WorkerUserRight>>(
                OnRightsDeleted);

            notificationService.Subscribe<SynchronisationEvent, SyncEventPayload>(OnSynchronisation);
        }

        /// <summary>
        /// Invoked when rights are deleted from the client's user rights data
        /// </summary>
        /// <param name="rights"></param>
        private void OnRightsDeleted(ModelsDeletedEventArgs<WorkerUserRight> rights)
        {
            // An empty batch neither takes the lock nor raises RightsModified.
            if (rights.ModelsDeleted.Any())
            {
                lock (_lock)
                {
                    foreach (var right in rights.ModelsDeleted)
                    {
                        if (!_rightsMap.ContainsKey(right.Id))
                        {
                            // A deleted right is kept as false rather than removed, so later
                            // lookups do not query the worker again.
                            _rightsMap.Add(right.Id, false);
                        }
                        else
                        {
                            _rightsMap[right.Id] = false;
                        }
                    }
                }

                // Raised outside the lock so listeners that call UserHasRight cannot block on it.
                FireRightsModified();
            }
        }

        /// <summary>
        /// Invoked when rights are updated in the client's user rights data
        /// </summary>
        /// <param name="rights"></param>
        private void OnRightsUpdated(ModelsUpdatedEventArgs<WorkerUserRight> rights)
        {
            if (rights.ModelsUpdated.Any())
            {
                lock (_lock)
                {
                    foreach (var right in rights.ModelsUpdated)
                    {
                        // Updates are keyed by the new model's id, and an update always counts as
                        // granting the right.
                        if (!_rightsMap.ContainsKey(right.NewModel.Id))
                        {
                            _rightsMap.Add(right.NewModel.Id, true);
                        }
                        else
                        {
                            _rightsMap[right.NewModel.Id] = true;
                        }
                    }
                }

                FireRightsModified();
            }
        }

        /// <summary>
        /// Invoked when rights are added to the client's user rights data
        /// </summary>
        /// <param name="rights"></param>
        private void OnRightsAdded(ModelsAddedEventArgs<WorkerUserRight> rights)
        {
            if (rights.ModelsAdded.Any())
            {
                lock (_lock)
                {
                    foreach (var right in rights.ModelsAdded)
                    {
                        if (!_rightsMap.ContainsKey(right.Id))
                        {
                            _rightsMap.Add(right.Id, true);
                        }
                        else
                        {
                            _rightsMap[right.Id] = true;
                        }
                    }
                }

                FireRightsModified();
            }
        }

        private void FireRightsModified()
        {
            if (RightsModified != null)
            {
                // Listeners run through FireAsync, so they see the map after this call returns and
                // not in the caller's thread.
                FireAsync(new Action(() => RightsModified(this)));
            }
        }

        /// <summary>
        /// Determines if the user has this right
        /// </summary>
        /// <param name="rightId"></param>
        /// <returns>True or false</returns>
        public bool UserHasRight(Guid rightId)
        {
            lock (_lock)
            {
                // This right always reports true, whatever the cache or worker hold.
                if (rightId == PelriRo.UserRights.ProfileVoiceFiles)
                {
                    return true;
                }

                // A missing id falls back to the local worker store and the result is cached, so
                // one miss costs only one lookup.
                if (!_rightsMap.ContainsKey(rightId))
                {                   
                    // There may be a delay in the initial sync from the server, so we need to check below. This can affect
                    // things like voice recordings as a profiling client will exit recorder if false
                    _rightsMap.Add(
                        rightId,
                        _userRightWorker.RetrieveByExpression(x => x.Id == rightId) != null);
                }
                                
                return _rightsMap[rightId];
            }
        }

        /// <summary>
        /// Determines if the user has these rights
        /// </summary>
        /// <param name="rightIds"></param>
        /// <returns>The set of rights</returns>
        public bool UserHasAllRights(ICollection<Guid> rightIds)
        {
            lock (_lock)
            {
                // The lock is re-entrant on the same thread, so the nested UserHasRight calls do
                // not deadlock. An empty collection returns true.
                return rightIds.All(r => UserHasRight(r));
            }
        }

        /// <summary>
        /// Determines if the user has any these rights
        /// </summary>
        /// <param name="rightIds">List of rights guid</param>
        /// <returns>The set of rights</returns>
        public bool UserHasSubsetOfRights(ICollection<Guid> rightIds)
        {
            lock (_lock)
            {
                // An empty collection returns false.
                return rightIds.Any(r => UserHasRight(r));
            }
        }
        #endregion public members

        #region events

        public event Action<bool> EnableTokenRenewal = delegate { };

        #endregion

        #region private members

        private void OnSynchronisation(SyncEventPayload syncPayload)
        {
            // Token renewal is enabled only once a sync has produced a positive timestamp; zero or
            // negative disables it.
            EnableTokenRenewal(syncPayload.Timestamp > 0);
        }

        #endregion
    }
}
