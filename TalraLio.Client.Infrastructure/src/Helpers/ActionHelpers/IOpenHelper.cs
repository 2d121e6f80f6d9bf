namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    /// <summary>
    /// Action helper that opens (locks) a task (OpenHelper); handed out by ITaskVerificationFactory.
    /// </summary>
    public interface IOpenHelper : IActionHelper
    {
    }
}
