/*
 * Fetches integration configurations from the remote config service and returns the requested ones
 * through a local database cache. GetConfigs pulls every page of integrations and keeps only the
 * requested ids. It replaces the whole cached table with those, then reads them back, converts
 * them to API models and sorts them. The remote client is created lazily on the first fetch, and
 * the paged async call is run synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Extensions;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Services.Common.Model;
using IntegrationConfiguration = TalraLio.Client.API.Model.IntegrationConfiguration;
using IntegrationConfigurationOrm = TalraLio.Client.API.Data.Model.IntegrationConfiguration;

namespace TalraLio.Client.API.Services.Workers
{
    using Integration = TalraLio.Rest.Client.Tasks.Models.Config.Integration;
    using Task = System.Threading.Tasks.Task;
    internal class IntegrationServiceWorker :
        WorkerBase<IntegrationConfigurationOrm, IntegrationConfiguration>,
        IIntegrationServiceWorker
    {
        /// <summary>
        /// Lazy defers apiClientFactory.Create until the first fetch, so constructing the worker
        /// does not create a client.
        /// </summary>
        private readonly Lazy<IConfigServiceV1> _configServiceProvider;
        private readonly ILogger _logger;

        private readonly IFullModelConverter<IntegrationConfigurationOrm, IntegrationConfiguration, IntegrationConfig>
            _integrationConfigurationConverter;

        public IntegrationServiceWorker(IUnitOfWorkProvider uowProvider,
            IApiClientFactory<IConfigServiceV1> apiClientFactory, ILogger logger,
            IConverterProvider converterProvider) : base(uowProvider, converterProvider)
        {
            _configServiceProvider = new Lazy<IConfigServiceV1>(apiClientFactory.Create);
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Looked up once from the base class's converter provider and reused for every read.
            _integrationConfigurationConverter =
                ConverterProvider
                    .Get<IntegrationConfigurationOrm, IntegrationConfiguration, IntegrationConfig>();
        }

        public IEnumerable<IntegrationConfiguration> GetConfigs(IEnumerable<Guid> integrationIds)
        {
            var fetchResult = FetchAllIntegrationsFromApi();
            // Ids the API does not return are simply absent from the result, and duplicate ids
            // have no effect.
            var fetchedIntegrations = fetchResult.Items.Where(i => integrationIds.Contains(i.Id));

            // The results come from the cache after it is rewritten, so they pass through the same
            // converter as any cached row.
            SaveToLocalCache(fetchedIntegrations);
            return GetFromLocalCache(integrationIds);
        }

        private Model.QueryResult<Integration> FetchAllIntegrationsFromApi()
        {
            // Task.Run runs the async paging on the thread pool. GetAwaiter().GetResult() blocks
            // until it finishes and rethrows a failure as the original exception rather than an
            // AggregateException.
            return Task.Run<Model.QueryResult<Integration>>(async () =>
            {
                var integrations = await GetAllPagedResults(q =>
                        _configServiceProvider.Value.GetIntegrations(q),
                    new FilteredQueryParameters(), _logger);

                // The count is the number of items gathered across all pages.
                return new Model.QueryResult<Integration>(integrations.ToArray(),
                    integrations.Count);
            }).GetAwaiter().GetResult();
        }

        private void SaveToLocalCache(IEnumerable<Integration> integrations)
        {
            // Select is deferred. It and the id filter are evaluated when Add enumerates them
            // inside the unit of work.
            var ormIntegrationModels = integrations
                .Select(x => new IntegrationConfigurationOrm
                {
                    IntegrationId = x.Id,
                    Config = x.Configuration
                });

            using (var uow = UowProvider.GetUnitOfWork(true, true))
            {
                var integrationRepository = uow.GetRepository<IntegrationConfigurationOrm>();
                // All earlier rows are removed before the new ones are added, so the table holds
                // only the integrations from the latest request. Both changes go through the
                // single Save below.
                integrationRepository.DeleteAll(integrationRepository.GetAll());
                integrationRepository.Add(ormIntegrationModels);
                uow.Save();
            }
        }

        private IEnumerable<IntegrationConfiguration> GetFromLocalCache(IEnumerable<Guid> integrationIds)
        {
            using (var uow = UowProvider.GetUnitOfWork(false))
            {
                var integrationRepository = uow.GetRepository<IntegrationConfigurationOrm>();
                var ormIntegrationConfigurations = integrationRepository.GetAll()
                    .Where(x => integrationIds.Contains(x.IntegrationId));
                // Conversion and sorting happen inside the using block, while the unit of work is
                // still open.
                return _integrationConfigurationConverter
                    .ToApiModels(ormIntegrationConfigurations)
                    .ToSortedList();
            }
        }
    }
}
