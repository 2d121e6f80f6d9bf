/*
 * Converts deadline rule sets from the service model into data entities and from data entities
 * into the API model; the other two directions throw NotSupportedException. AutoMapper maps each
 * object, while the code wires the relationships itself: states and actions are attached to their
 * parents, change reasons are shared by id across a rule set, and action targets are resolved to
 * states of the same API rule set.
 */
using AutoMapper;
using TalraLio.Client.API.Data.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.API.Converters
{
    class DeadlineRuleSetConverter : IFullModelConverter<DeadlineRuleSet, Model.Deadline.DeadlineRuleSet, TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet>
    {
        private readonly IMapper _typeMapper;

        public DeadlineRuleSetConverter(IMapper mapper)
        {
            // A null mapper fails here instead of at the first conversion.
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public DeadlineRuleSet ToDataModel(TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet deadlineRuleSet)
        {
            // One entry per reason id for this rule set, so actions in different states that cite
            // the same reason point at one shared DeadlineChangeReason instance.
            var reasons = new Dictionary<int, DeadlineChangeReason>();
            var ruleSet = _typeMapper.Map<TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet, DeadlineRuleSet>(deadlineRuleSet);
            var states = deadlineRuleSet?.States;
            // A null States collection skips the loop, so no states are added here.
            foreach (var state in states ?? Enumerable.Empty<TalraLio.Services.Common.Model.Deadline.DeadlineState>())
            {
                var newState = _typeMapper.Map<TalraLio.Services.Common.Model.Deadline.DeadlineState, Data.Model.DeadlineState>(state);
                // Each state points back at its rule set and takes its Id and Version, keeping the
                // state's keys in step with the parent.
                newState.RuleSet = ruleSet;
                newState.DeadlineRuleSetId = ruleSet.Id;
                newState.Version = ruleSet.Version;
                // Handle nested reasons/statechanges
                foreach (var serviceAction in state.Actions)
                {
                    var dataAction = _typeMapper.Map<TalraLio.Services.Common.Model.Deadline.StateAction, Data.Model.DeadlineStateAction>(serviceAction);
                    foreach (var serviceReason in serviceAction.AssociatedReasons)
                    {
                        // Example: actions A1 and A2 both cite reason 5; A1 creates R5, so
                        // A1.Reasons and R5.Actions hold each other, then A2 takes the else branch
                        // and R5.Actions becomes A1, A2.
                        if (!reasons.ContainsKey(serviceReason.Id))
                        {
                            var newReason =
                                _typeMapper.Map<TalraLio.Services.Common.Model.Deadline.ChangeReason, Data.Model.DeadlineChangeReason>(
                                    serviceReason);
                            dataAction.Reasons.Add(newReason);
                            newReason.Actions.Add(dataAction);
                            reasons.Add(newReason.Id, newReason);
                        }
                        else
                        {
                            var reason = reasons[serviceReason.Id];
                            reason.Actions.Add(dataAction);
                            dataAction.Reasons.Add(reason);
                        }
                    }
                    newState.Actions.Add(dataAction);
                }
                ruleSet.States.Add(newState);
            }
            return ruleSet;
        }

        public TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet ToServiceModel(DeadlineRuleSet dataModel)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<DeadlineRuleSet> ToDataModels(IEnumerable<TalraLio.Services.Common.Model.Deadline.DeadlineRuleSet> deadlineRuleSets)
        {
            // Lazy: nothing converts until enumerated, and each enumeration builds new objects.
            return deadlineRuleSets.Select(ToDataModel);
        }

        public Model.Deadline.DeadlineRuleSet ToApiModel(DeadlineRuleSet ruleset)
        {
            var retValue = _typeMapper.Map<Data.Model.DeadlineRuleSet, Model.Deadline.DeadlineRuleSet>(ruleset);
            var ruleSetStates = retValue.States;
            foreach (var state in ruleSetStates)
            {
                // Only actions without a TargetState after mapping are filled, by looking up
                // TargetStateId among this rule set's states; no match leaves null, and two states
                // with that id make SingleOrDefault throw InvalidOperationException.
                foreach (var deadlineStateAction in state.Actions.Where(deadlineStateAction => deadlineStateAction.TargetState == null))
                {
                    deadlineStateAction.TargetState = ruleSetStates.SingleOrDefault(x => x.Id == deadlineStateAction.TargetStateId);
                }
            }

            return retValue;
        }

        public IEnumerable<Model.Deadline.DeadlineRuleSet> ToApiModels(IEnumerable<DeadlineRuleSet> rulesets)
        {
            return rulesets.Select(ToApiModel);
        }

        public DeadlineRuleSet ToDataModel(Model.Deadline.DeadlineRuleSet apiModel)
        {
            throw new NotSupportedException();
        }
    }
}
