/*
 * Adds to the generic allowed-file-type worker an async fetch of model AllowedFileType objects,
 * whereas IAllowedFileTypeDataProvider returns plain strings.
 */
using TalraLio.Client.API.Data.Model;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    internal interface IAllowedFileTypeWorker : IWorkerBase<Data.Model.AllowedFileType, Model.AllowedFileType>
    {
        Task<IEnumerable<Model.AllowedFileType>> GetAllowedFileTypesAsync(CancellationToken cancellationToken = default);
    }
}
