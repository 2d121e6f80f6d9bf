namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    /// <summary>
    /// Action helper that recalls a task (RecallHelper), also over a selection; handed out by ITaskVerificationFactory.
    /// </summary>
    public interface IRecallHelper : IMultiActionHelper
    {
    }
}
