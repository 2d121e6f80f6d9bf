/*
 * Builds deadline information view models. A given state is wrapped directly, while a null state
 * falls back to the default state of the deadline service's default rule set, converted by the
 * injected builder. If no such default state exists, an exception is thrown.
 */
namespace TalraLio.Client.Forms.Factory.Deadline
{
    using System;
    using System.Linq;

    using TalraLio.Client.API;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Models.Deadline;
    using TalraLio.Client.Models.Helpers;

    public class DeadlineInformationViewModelFactory : IDeadlineInformationViewModelFactory
    {
        private readonly IDeadlineStateViewModelBuilder _deadlineStateViewModelBuilder;
        private readonly IDeadlineService _deadlineService;

        public DeadlineInformationViewModelFactory(ISession session, IDeadlineStateViewModelBuilder deadlineStateViewModelBuilder)
        {
            _deadlineStateViewModelBuilder = deadlineStateViewModelBuilder;
            _deadlineService = session.GetService<IDeadlineService>();
        }

        public IDeadlineInformationViewModel Create(IDeadlineStateViewModel state)
        {
            if (state == null)
            {
                return GetDefaultDeadlineInformation();
            }

            return new DeadlineInformationViewModel(state);
        }

        private DeadlineInformationViewModel GetDefaultDeadlineInformation()
        {
            var defaultRuleSet = _deadlineService.GetDefaultRuleSet();
            // The default state is the first one carrying the IsDefaultState flag; a null rule set
            // leaves deadlineDefaultState null.
            var deadlineDefaultState = defaultRuleSet?.States.FirstOrDefault(x => (x.Options & API.Model.Deadline.DeadlineStateOptions.IsDefaultState) != 0);
            if (deadlineDefaultState != null)
            {
                var tempState = _deadlineStateViewModelBuilder.Build(deadlineDefaultState);
                return new DeadlineInformationViewModel(tempState);
            }

            // Reached when the rule set is null or has no state flagged as default, so callers
            // that pass a null state must expect this exception.
            throw new Exception("No deadline information is available, this could be due to connectivity issues or due to a misconfiguration.");
        }
    }
}
