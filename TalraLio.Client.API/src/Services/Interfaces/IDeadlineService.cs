/*
 * Declares a client service returning deadline rule sets, either the default one or one selected
 * by state id.
 */
using TalraLio.Client.API.Model.Deadline;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IDeadlineService : IClientService
    {
        DeadlineRuleSet GetDefaultRuleSet();
        DeadlineRuleSet GetRuleSetByStateId(int stateId);
    }
}
