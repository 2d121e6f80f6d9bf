/*
 * Exposes the allowed file extensions as plain strings. It fetches the worker's stored records
 * asynchronously and reduces each one to its extension value, while the generic base class
 * receives the same worker and task factory.
 */
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using System.Linq;
using System.Collections.Generic;
using WorkerAllowFileType = TalraLio.Client.API.Data.Model.AllowedFileType;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// AllowedFileTypeService
    /// </summary>
    internal class AllowedFileTypeService : BaseService<WorkerAllowFileType, AllowedFileType>, IAllowedFileTypeService
    {
        private readonly IAllowedFileTypeWorker _allowedFileTypeWorker;

        /// <summary>
        /// AllowedFileTypeService constructor
        /// </summary>
        /// <param name="serviceWorker">IAllowedFileTypeWorker</param>
        public AllowedFileTypeService(IAllowedFileTypeWorker serviceWorker,
          System.Threading.Tasks.TaskFactory taskFactory)
            : base(serviceWorker, taskFactory)
        {
            // The same worker instance goes to the base class and to this typed field, which gives
            // access to the allowed-type query.
            _allowedFileTypeWorker = serviceWorker;
        }

        /// <summary>
        /// Get Allowed File Types asynchronously
        /// </summary>
        public async Task<ICollection<string>> GetAllowedFileTypesAsync(CancellationToken cancellationToken = default)
        {
            var workerTypes = await _allowedFileTypeWorker.GetAllowedFileTypesAsync(cancellationToken).ConfigureAwait(false);
            // Projects each record to its FileExtension in the worker's order and keeps
            // duplicates, so two records holding .pdf and .docx yield a two-item list.
            return workerTypes.Select(x => x.FileExtension).ToList();
        }
    }
}
