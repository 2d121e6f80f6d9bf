using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Service methods related to the whitelist of allowed file types
    /// </summary>
    public interface IAllowedFileTypeService : IClientService
    {
        /// <summary>
        /// Fetches a collection of strings representing file types that
        /// are verified to be working for conversion in this client.
        /// </summary>
        /// <returns>Collection of file types</returns>
        Task<ICollection<string>> GetAllowedFileTypesAsync(CancellationToken cancellationToken = default);
    }
}
