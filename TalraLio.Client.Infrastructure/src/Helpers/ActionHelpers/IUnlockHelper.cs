namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    /// <summary>
    /// Action helper that unlocks a task (UnlockHelper); handed out by ITaskVerificationFactory.
    /// </summary>
    public interface IUnlockHelper : IActionHelper
    {
    }
}
