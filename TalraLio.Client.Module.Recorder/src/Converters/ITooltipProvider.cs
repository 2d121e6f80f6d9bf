/*
 * Supplies active and inactive tooltip text for a recorder State.
 */
using TalraLio.Client.Infrastructure.States;

namespace TalraLio.Client.Module.Recorder.Converters
{
    internal interface ITooltipProvider
    {
        string GetActiveTooltip(State state);

        string GetInactiveTooltip(State state);
    }
}
