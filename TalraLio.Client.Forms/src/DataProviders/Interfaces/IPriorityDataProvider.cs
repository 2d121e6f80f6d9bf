using TalraLio.Client.Common.Infrastructure.Forms;

namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    /// <summary>
    /// Supplies the priorities as field options (implemented by PriorityDataProvider).
    /// </summary>
    public interface IPriorityDataProvider : IDataProvider
    {
    }
}
