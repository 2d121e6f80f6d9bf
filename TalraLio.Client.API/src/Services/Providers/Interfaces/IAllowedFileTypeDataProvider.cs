/*
 * Fetches the allowed file types asynchronously as plain strings; the cancellation token may be
 * omitted.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Providers.Interfaces
{
    public interface IAllowedFileTypeDataProvider
    {
        Task<IEnumerable<string>> GetAllowedFileTypesAsync(CancellationToken cancellationToken = default);
    }
}
