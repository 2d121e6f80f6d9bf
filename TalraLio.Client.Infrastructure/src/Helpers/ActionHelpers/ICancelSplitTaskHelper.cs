namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    /// <summary>
    /// Action helper that cancels a split task (CancelSplitTaskHelper); handed out by ITaskVerificationFactory.
    /// </summary>
    public interface ICancelSplitTaskHelper : IActionHelper
    {
    }
}
