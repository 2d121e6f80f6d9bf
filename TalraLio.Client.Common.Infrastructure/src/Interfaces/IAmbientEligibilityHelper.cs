namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Whether the user may create an ambient task.
    /// </summary>
    public interface IAmbientEligibilityHelper
    {
        bool CanCreateAmbientTask();
    }
}
