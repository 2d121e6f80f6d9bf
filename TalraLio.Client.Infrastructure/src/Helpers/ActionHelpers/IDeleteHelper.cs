namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    /// <summary>
    /// Action helper that deletes a task (DeleteHelper); handed out by ITaskVerificationFactory.
    /// </summary>
    public interface IDeleteHelper : IActionHelper
    {
    }
}
