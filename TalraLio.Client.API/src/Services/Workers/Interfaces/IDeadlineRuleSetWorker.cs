/*
 * Declares an internal worker that returns the default deadline rule set or one chosen by state
 * id, and exposes settable session info.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model.Deadline;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    internal interface IDeadlineRuleSetWorker
    {
        DeadlineRuleSet GetDefaultRuleSet();
        DeadlineRuleSet GetRuleSetByStateId(int stateId);

        ISessionInfo SessionInfo { get; set; }
    }
}
