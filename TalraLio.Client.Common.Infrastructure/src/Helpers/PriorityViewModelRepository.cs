/*
 * Keeps one view model per priority id, created on the first Retrieve and reused after that. It
 * subscribes to the priority service when constructed, and each update from the service is pushed
 * into the view models already held. Priorities that were never retrieved are ignored, not added.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <inheritdoc />
    public class PriorityViewModelRepository : IPriorityViewModelRepository
    {
        #region Fields

        private readonly IDictionary<Guid, IPriorityViewModel> _priorities;
        private readonly IPriorityService _priorityService;

        #endregion

        #region Constructor

        public PriorityViewModelRepository(ISession session)
        {
            _priorities = new Dictionary<Guid, IPriorityViewModel>();
            _priorityService = session.GetService<IPriorityService>();
            _priorityService.PrioritiesUpdated += PriorityServiceOnPriorityUpdated;
        }
        #endregion

        #region Events

        private void PriorityServiceOnPriorityUpdated(object sender, IList<Priority> priority)
        {
            this.Update(priority);
        }
        #endregion

        #region Methods

        /// <inheritdoc />
        public IPriorityViewModel Retrieve(Priority priority)
        {
            // The lookup is keyed by Id, so a later Priority object with the same Id returns the
            // existing view model without applying its values.
            if (_priorities.ContainsKey(priority.Id) == false)
                _priorities.Add(priority.Id, new PriorityViewModel(priority));
            return _priorities[priority.Id];
        }

        /// <inheritdoc />
        public void Update(IList<Priority> priorities)
        {
            foreach (Priority priority in priorities)
            {
                if (_priorities.ContainsKey(priority.Id))
                {
                    _priorities[priority.Id].Update(priority);
                }
            }
        }

        /// <inheritdoc />
        public void Delete(Guid id)
        {
            // Deleting an unknown id does nothing, and a deleted id gets a new view model on its
            // next Retrieve.
            if (_priorities.ContainsKey(id))
            {
                _priorities.Remove(id);
            }
        }
        #endregion
    }
}
