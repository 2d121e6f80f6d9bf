namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    /// <summary>
    /// Action helper that cancels a task (CancelHelper); handed out by ITaskVerificationFactory.
    /// </summary>
    public interface ICancelHelper : IActionHelper
    {
    }
}
