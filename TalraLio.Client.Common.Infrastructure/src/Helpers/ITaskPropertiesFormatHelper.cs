using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Formats task properties for display.
    /// </summary>
    public interface ITaskPropertiesFormatHelper
    {
        string GetTaskId(Model.Task task);
    }
}
