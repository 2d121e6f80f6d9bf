/*
 * Gets deadline rule sets from the hub service and keeps a local database copy in step with it,
 * converting between hub, data and API models. GetDefaultRuleSet asks the hub first and falls back
 * to the stored default only when the hub cannot be reached. UpdateAndGetDefaultRuleset either
 * replaces the stored default through UpdateDefault or reconciles only its actions.
 * GetRuleSetByStateId reads locally first and stores a hub result through AddToLocalCache. Each
 * method opens its own unit of work from UowProvider and saves once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Properties;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Worker for the DeadlineRuleSet data entity and its API model, adding the hub-backed lookups
    /// declared by IDeadlineRuleSetWorker.
    /// </summary>
    internal class DeadlineRuleSetWorker : WorkerBase<DeadlineRuleSet, Model.Deadline.DeadlineRuleSet>, IDeadlineRuleSetWorker
    {
        #region ctor

        public DeadlineRuleSetWorker(IUnitOfWorkProvider uowProvider, IHubServiceProvider hubServiceProvider, ILogger logger, IConverterProvider converterProvider) 
            : base(uowProvider, null)
        {
            _logger = logger;
            _hubServiceProvider = hubServiceProvider;

            // Converts rule sets between the local entity, the API model and the hub service
            // model: ToDataModel takes hub results into entities, and ToApiModel turns stored
            // entities into results.
            _deadlineRuleSetConverter = converterProvider.Get<DeadlineRuleSet,
                                                                Model.Deadline.DeadlineRuleSet,
                                                                TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet>();

            // Both data-side type arguments are DeadlineStateAction; here it is used only to turn
            // hub actions into entities.
            _deadlineActionConverter = converterProvider.Get<DeadlineStateAction,
                                                               DeadlineStateAction,
                                                               TalraLio.Services.Common.Model.Deadline.StateAction>();
        }

        #endregion

        #region Private Properties

        private readonly ILogger _logger;
        private readonly IHubServiceProvider _hubServiceProvider;
        private readonly IFullModelConverter<DeadlineRuleSet, Model.Deadline.DeadlineRuleSet, TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet> _deadlineRuleSetConverter;
        private readonly IFullModelConverter<DeadlineStateAction, DeadlineStateAction, TalraLio.Services.Common.Model.Deadline.StateAction> _deadlineActionConverter;

        #endregion

        #region Public Properties

        public ISessionInfo SessionInfo { get; set; }

        #endregion

        #region Public Method
        
        /// <summary>
        /// Returns the hub's default rule set after syncing it into the local store, or null when
        /// the hub reports none.
        /// </summary>
        public Model.Deadline.DeadlineRuleSet GetDefaultRuleSet()
        {
            Model.Deadline.DeadlineRuleSet result = null;

            try
            {
                var deadlineDefaultRuleSet = _hubServiceProvider.GetInstance().GetDefaultRuleSet();
                // A null from the hub returns null at once, without falling back to any stored
                // default.
                if (deadlineDefaultRuleSet == null)
                    return null;

                result = UpdateAndGetDefaultRuleset(deadlineDefaultRuleSet);
            }
            catch (Exception ex)
            {
                var apiException = ex.ToApiException(Resources.DeadlineService_DefaultDMRulesetFailure, _logger);

                // Only hub communication failures are absorbed; any other error is thrown again as
                // the converted API exception.
                if (apiException.ErrorCode != ErrorCode.HubCommunicationFailure)
                    throw apiException;

                // Serves the last stored default, which is itself null if nothing was ever stored.
                result = GetDefaultDeadlineRuleSetFromCache();
            }
            
            return result;
        }

        /// <summary>
        /// Compares the hub default with the stored default and either replaces it as a whole or
        /// reconciles only its state actions, then returns the stored entity as an API model.
        /// </summary>
        private Model.Deadline.DeadlineRuleSet UpdateAndGetDefaultRuleset(TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet serviceRuleset)
        {
            var serviceStateActions = new List<TalraLio.Services.Common.Model.Deadline.StateAction>();
            var actionsToDelete = new List<DeadlineStateAction>();

            using (var unitOfWork = UowProvider.GetUnitOfWork())
            {
                var deadlineRuleSetsRepo = unitOfWork.GetRepository<DeadlineRuleSet>();
                var dataValues = deadlineRuleSetsRepo.GetAll().FirstOrDefault(x => x.IsDefault);
                // Full replacement happens when nothing is stored, the Ids differ, or the hub
                // version is newer; for example stored Id 5 version 3 against hub Id 5 version 4
                // replaces it, while an equal or lower version only syncs actions.
                if (dataValues == null || dataValues.Id != serviceRuleset.Id || serviceRuleset.Version > dataValues.Version)
                {
                    var dataRuleset = _deadlineRuleSetConverter.ToDataModel(serviceRuleset);
                    UpdateDefault(dataRuleset);

                    // UpdateDefault saved through its own unit of work, so the default is queried
                    // again to return what is now stored.
                    dataValues = deadlineRuleSetsRepo.GetAll().FirstOrDefault(x => x.IsDefault);
                    return _deadlineRuleSetConverter.ToApiModel(dataValues);
                }

                // Actions are matched by Id only: with hub action Ids {1,2,3} and stored Ids
                // {2,3,4}, action 1 is added and action 4 is deleted, while 2 and 3 are left
                // untouched.
                serviceStateActions.AddRange(serviceRuleset.States.SelectMany(x => x.Actions).Where(a => dataValues.States
                                                                                                                    .SelectMany(y => y.Actions)
                                                                                                                    .All(action => action.Id != a.Id)));

                actionsToDelete.AddRange(dataValues.States.SelectMany(x => x.Actions).Where(a => serviceRuleset.States
                                                                                                                .SelectMany(y => y.Actions)
                                                                                                                .All(action => action.Id != a.Id)));
                var actionsRepo = unitOfWork.GetRepository<DeadlineStateAction>();

                foreach (var stateAction in serviceStateActions)
                {
                    var actionData = _deadlineActionConverter.ToDataModel(stateAction);
                    // When the converter gives no text object, the stored LanguageText is looked
                    // up using TextIdentifier as its key.
                    if (actionData.LanguageText == null)
                    {
                        actionData.LanguageText = unitOfWork.GetRepository<LanguageText>().GetById(actionData.TextIdentifier);
                    }
                    actionsRepo.AddOrUpdate(actionData);
                }

                var deadlineReasonsRepo = unitOfWork.GetRepository<DeadlineChangeReason>();
                // A reason is removed only if every action it belongs to is being removed: a
                // reason on actions {4} goes, one on {4,2} stays.
                var reasonsToDelete = actionsToDelete.SelectMany(a => a.Reasons).Distinct().Where(r => r.Actions.All(ra => actionsToDelete.Contains(ra)));

                // ToList takes a snapshot, so the lazy query runs once before any Delete call.
                foreach (var reason in reasonsToDelete.ToList())
                {
                    deadlineReasonsRepo.Delete(reason);
                }

                // Reasons are deleted first, then the actions they were attached to.
                foreach (var actionToDelete in actionsToDelete)
                {
                    actionsRepo.Delete(actionToDelete);
                }

                // A single Save commits the additions and deletions together.
                unitOfWork.Save();
                
                return _deadlineRuleSetConverter.ToApiModel(dataValues);
            }
        }

        /// <summary>
        /// Finds the rule set that contains the given state, going to the hub only when no stored
        /// rule set has it, and returns null when neither has it.
        /// </summary>
        public Model.Deadline.DeadlineRuleSet GetRuleSetByStateId(Int32 stateId)
        {
            // Opened without a transaction and without uncommitted reads, the same arguments
            // GetDefaultDeadlineRuleSetFromCache names.
            using (var unitOfWork = UowProvider.GetUnitOfWork(false, false))
            {
                var deadlineRuleSetRepo = unitOfWork.GetRepository<DeadlineRuleSet>();
                var deadlineRuleSet = deadlineRuleSetRepo.GetAll().FirstOrDefault(x => x.States.Any(y => y.Id == stateId));
                if (deadlineRuleSet == null)
                {
                    // Hub errors are not caught here and reach the caller.
                    var serviceRuleSet = _hubServiceProvider.GetInstance().GetRuleSetByStateId(stateId);

                    if (serviceRuleSet != null)
                    {
                        deadlineRuleSet = _deadlineRuleSetConverter.ToDataModel(serviceRuleSet);
                        AddToLocalCache(deadlineRuleSet);
                        
                        //Get the rule set from database to cache it with all data sets, items
                        deadlineRuleSet = deadlineRuleSetRepo.GetAll().FirstOrDefault(x => x.States.Any(y => y.Id == stateId));
                    }
                }

                return deadlineRuleSet == null ? null : _deadlineRuleSetConverter.ToApiModel(deadlineRuleSet);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Offline fallback for GetDefaultRuleSet: reads the entity flagged IsDefault from the
        /// local store.
        /// </summary>
        private Model.Deadline.DeadlineRuleSet GetDefaultDeadlineRuleSetFromCache()
        {
            using (var unitOfWork = UowProvider.GetUnitOfWork(createTransaction:false, readUncommited:false))
            {
                var deadlineRuleSetRepo = unitOfWork.GetRepository<DeadlineRuleSet>();
                var deadlineRuleSet = deadlineRuleSetRepo.GetAll().FirstOrDefault(x => x.IsDefault);

                return deadlineRuleSet == null ? null : _deadlineRuleSetConverter.ToApiModel(deadlineRuleSet);
            }
        }

        /// <summary>
        /// Unflags the current default, then either re-flags a stored rule set with the same Id and
        /// Version or adds the new rule set with its whole graph, all in one save.
        /// </summary>
        private void UpdateDefault(DeadlineRuleSet newRuleset)
        {
            using (var unitOfWork = UowProvider.GetUnitOfWork())
            {
                var deadlineRuleSetsRepo = unitOfWork.GetRepository<DeadlineRuleSet>();
                var deadlineRulesets = deadlineRuleSetsRepo.GetAll();
                
                var oldDefault = deadlineRulesets.FirstOrDefault(x => x.IsDefault);
                if (oldDefault != null)
                {
                    oldDefault.IsDefault = false;
                    deadlineRuleSetsRepo.Update(oldDefault);
                }

                // Both Id and Version must match, so a newer version of a stored rule set is added
                // as a new entry rather than updating the old one.
                var foundRuleset = deadlineRulesets.FirstOrDefault(x => x.Id == newRuleset.Id && x.Version == newRuleset.Version);
                if (foundRuleset != null)
                {
                    // The match becomes default only if the converted rule set carries IsDefault
                    // true.
                    foundRuleset.IsDefault = newRuleset.IsDefault;
                    deadlineRuleSetsRepo.Update(foundRuleset);
                }
                else if (newRuleset != null)
                {
                    // Distinct collapses repeated references to the same state, action or reason,
                    // so an item shared by several parents is added once.
                    List<DeadlineState> states = newRuleset.States.Distinct().ToList();
                    List<DeadlineStateAction> actions = states.SelectMany(x => x.Actions).Distinct().ToList();
                    List<DeadlineChangeReason> changeReasons = actions.SelectMany(x => x.Reasons).Distinct().ToList();

                    var deadlineStateRepo = unitOfWork.GetRepository<DeadlineState>();
                    var deadlineStateActionRepo = unitOfWork.GetRepository<DeadlineStateAction>();
                    var deadlineReasonRepo = unitOfWork.GetRepository<DeadlineChangeReason>();

                    // The rule set is added first, then states, actions and reasons, following the
                    // order of the object graph.
                    deadlineRuleSetsRepo.Add(newRuleset);
                    foreach (var state in states)
                    {
                        deadlineStateRepo.Add(state);
                    }

                    foreach (var action in actions)
                    {
                        deadlineStateActionRepo.Add(action);
                    }

                    foreach (var reason in changeReasons)
                    {
                        deadlineReasonRepo.Add(reason);
                    }
                }

                // Saving once makes the unflag of the old default and the new default land
                // together.
                unitOfWork.Save();
            }
        }
        
        /// <summary>
        /// Stores a rule set from the hub together with its states, actions and reasons; a null
        /// rule set does nothing.
        /// </summary>
        private void AddToLocalCache(DeadlineRuleSet ruleSets)
        {
            if (ruleSets != null)
            {
                // The graph is flattened and deduplicated before the unit of work opens, the same
                // way UpdateDefault does it.
                List<DeadlineState> states = ruleSets.States.Distinct().ToList();
                List<DeadlineStateAction> actions = states.SelectMany(x => x.Actions).Distinct().ToList();
                List<DeadlineChangeReason> changeReasons = actions.SelectMany(x => x.Reasons).Distinct().ToList();

                using (var unitOfWork = UowProvider.GetUnitOfWork())
                {
                    var deadlineRuleSetsRepo = unitOfWork.GetRepository<DeadlineRuleSet>();
                    var deadlineStateRepo = unitOfWork.GetRepository<DeadlineState>();
                    var deadlineStateActionRepo = unitOfWork.GetRepository<DeadlineStateAction>();
                    var deadlineReasonRepo = unitOfWork.GetRepository<DeadlineChangeReason>();

                    deadlineRuleSetsRepo.Add(ruleSets);
                    foreach (var state in states)
                    {
                        deadlineStateRepo.Add(state);
                    }


                    foreach (var action in actions)
                    {
                        deadlineStateActionRepo.Add(action);
                    }
                    
                    foreach (var reason in changeReasons)
                    {
                        deadlineReasonRepo.Add(reason);
                    }
                    
                    // Commits the whole graph, so GetRuleSetByStateId's next query can find it by
                    // state Id.
                    unitOfWork.Save();
                }                
            }
        }

        #endregion
    }
}
