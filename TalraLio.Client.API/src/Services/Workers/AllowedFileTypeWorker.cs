/*
 * Fetches the allowed file extensions from the remote data provider, converts them to entities and
 * mirrors them into the local store, falling back to the stored copy when the remote step fails.
 * The first try block only gathers fresh data and clears `online` on any error. The second opens a
 * unit of work and either synchronises the store (delete stale rows, upsert the rest, save) or
 * just reads what is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Providers.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers
{
    /// <inheritdoc cref="IAllowedFileTypeWorker" />
    internal class AllowedFileTypeWorker : WorkerBase<AllowedFileType, Model.AllowedFileType>, IAllowedFileTypeWorker
    {
        private readonly IAllowedFileTypeDataProvider _dataProvider;
        private readonly IAllowedFileTypeConverter _allowedFileTypeConverter;
        /// <summary>
        /// VerifyOnline runs before the remote fetch, and any exception it throws is handled
        /// exactly like a fetch failure.
        /// </summary>
        private readonly IServerConnectivityChecker _serverConnectivityChecker;
        private readonly ILogger _logger;

        public AllowedFileTypeWorker(
            IUnitOfWorkProvider uowProvider,
            IConverterProvider converterProvider,
            IAllowedFileTypeDataProvider dataProvider,
            IAllowedFileTypeConverter allowedFileTypeConverter,
            IServerConnectivityChecker serverConnectivityChecker,
            ILogger logger)
            : base(uowProvider, converterProvider)
        {
            _allowedFileTypeConverter = allowedFileTypeConverter;
            _dataProvider = dataProvider;
            _serverConnectivityChecker = serverConnectivityChecker;
            _logger = logger;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<Model.AllowedFileType>> GetAllowedFileTypesAsync(
            CancellationToken cancellationToken = default)
        {
            // Stays null unless both the remote fetch and the conversion succeed; together with
            // `online` it decides whether the local store is rewritten.
            List<AllowedFileType> freshAllowedFileTypes = null;

            var online = true;

            try
            {
                _serverConnectivityChecker.VerifyOnline();
                var rawExtensions =
                    await _dataProvider.GetAllowedFileTypesAsync(cancellationToken).ConfigureAwait(false);

                freshAllowedFileTypes =
                    _allowedFileTypeConverter.ConvertStringCollectionIntoAllowedFileTypes(rawExtensions).ToList();
            }
            catch (Exception ex)
            {
                // Every exception here, including cancellation through the token, is logged as a
                // warning rather than thrown, so the caller still gets the cached list.
                _logger.Warn(ex, "Could not retrieve allowed file types from remote service, falling back to local cache.");
                online = false;
            }

            try
            {
                using (var uow = UowProvider.GetUnitOfWork(storeNoTrack: true))
                {
                    var repository = uow.GetRepository<AllowedFileType>();
                    if (online && freshAllowedFileTypes != null)
                    {
                        // Pruning only runs when the store already has rows; an empty store goes
                        // straight to the upserts.
                        var existing = repository.GetAll();
                        if (existing != null && existing.Any())
                        {
                            var freshIds = freshAllowedFileTypes.Select(x => x.Id).ToList();
                            // Rows are matched by Id. For example, fresh Ids {1,2} against stored
                            // {1,2,3} delete only 3, while 1 and 2 are upserted below.
                            var stale = existing.Where(e => !freshIds.Contains(e.Id)).ToList();
                            if (stale.Any())
                            {
                                repository.DeleteAll(stale);
                            }
                        }

                        foreach (var model in freshAllowedFileTypes)
                        {
                            repository.AddOrUpdate(model);
                        }

                        // One Save call covers both the deletes and the upserts made above.
                        uow.Save();

                        // The online path builds its result from the freshly converted list rather
                        // than rereading the store.
                        return GetApiModels(freshAllowedFileTypes.AsQueryable(), uow, repository);
                    }

                    return GetApiModels(repository.GetAll(), uow, repository);
                }
            }
            catch (Exception ex)
            {
                // Unlike the fetch stage, a failure in the store stage has no fallback: it
                // surfaces as an ApiException carrying the original message and inner exception.
                throw new ApiException(ex.Message, ex);
            }
        }
    }
}
