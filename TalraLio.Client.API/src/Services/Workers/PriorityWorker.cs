/*
 * Fetches priorities from a remote priority service and converts them to the client API model, and
 * also loads the language and description text references of locally stored priorities. The
 * service client is created lazily through the factory on first use and is then shared by both
 * fetch methods. Each fetch converts its items before the response is disposed. An unsuccessful
 * status is logged with the request input and rethrown as an ApiException with the
 * ExternalSystemError code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.Logging;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using ApiModel = TalraLio.Client.API.Model.Priority;
using ApiPriority = TalraLio.Rest.Client.Tasks.Models.Priority.Priority;

namespace TalraLio.Client.API.Services.Workers
{
    using Model = TalraLio.Client.API.Data.Model.Priority;
    internal class PriorityWorker : WorkerBase<Model, ApiModel>, IPriorityWorker
    {
        private readonly Lazy<IPriorityServiceV1> _priorityServiceLoader;
        private readonly Helpers.IApiPriorityConverter _apiPriorityConverter;
        private readonly API.Logging.ILogger _logger;

        public PriorityWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider,
            IApiClientFactory<IPriorityServiceV1> serviceFactory,
            Helpers.IApiPriorityConverter apiPriorityConverter,
            API.Logging.ILogger logger)
            :base(uowProvider, converterProvider)
        {
            if (serviceFactory == null)
            {
                throw new ArgumentNullException("serviceFactory");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Passing the Create method group defers building the client until Value is first
            // read, so a failing factory shows up on the first fetch rather than here; Lazy's
            // default mode runs it at most once, even across threads.
            _priorityServiceLoader = new Lazy<IPriorityServiceV1>(serviceFactory.Create);
            _apiPriorityConverter = apiPriorityConverter?? throw new ArgumentNullException(nameof(apiPriorityConverter));
            _logger = logger.ForContext(typeof(PriorityWorker));
        }

        public override void SatisfyReferences(ICollection<Model> dataModels)
        {
            // All references are loaded through one repository taken from one unit of work, which
            // is disposed once the loop ends.
            using (IUnitOfWork uow = this.GetUnitOfWork())
            {
                IRepository<Model> phoneCallRec = uow.GetRepository<Model>();

                foreach (Model phoneCallReception in dataModels)
                {
                    phoneCallRec.LoadReference(phoneCallReception,
                                              x => x.LanguageText,
                                              x => x.DescriptionText);
                }
            }
        }

        public async Task<API.Model.QueryResult<ApiModel>> GetPriorities(Rest.Client.Tasks.Queries.FilteredQueryParameters filteredQueryParameters)
        {
            if (filteredQueryParameters == null)
            {
                throw new ArgumentNullException(nameof(filteredQueryParameters));
            }

            using(var response = await _priorityServiceLoader.Value.GetPriorities(filteredQueryParameters))
            {
                if (!response.IsSuccessStatusCode)
                {
                    _logger.Error(response.Error, "Failed to retrieve priorities with filter: {@filter}",
                        filteredQueryParameters);
                    throw new ApiException(ErrorCode.ExternalSystemError, "Unable to retrieve priorities", response.Error);
                }

                // The total comes from the X-Total-Count header, not from the number of items
                // returned: a header value of "42" gives 42, a missing header or one with no
                // values gives 0, and a non-numeric value makes int.Parse throw a FormatException.
                var totalCount = response.Headers.TryGetValues("X-Total-Count", out var values) ?
                    int.Parse(values.FirstOrDefault() ?? "0") : 0;

                var priorities = response.Content.Select(_apiPriorityConverter.ToApiModel);
                // ToArray runs the lazy Select while the response is still open, before the using
                // block disposes it.
                return new API.Model.QueryResult<ApiModel>(priorities.ToArray(), totalCount);
            }
        }

        public async Task<ApiModel> GetPriority(Guid priorityId)
        {
            using (var response = await _priorityServiceLoader.Value.GetPriority(priorityId))
            {
                if (!response.IsSuccessStatusCode)
                {
                    _logger.Error(response.Error, "Failed to retrieve priority with id: {priorityId}",
                        priorityId);
                    throw new ApiException(ErrorCode.ExternalSystemError, "Unable to retrieve priorities", response.Error);
                }

                return _apiPriorityConverter.ToApiModel(response.Content);
            }
        }
    }
}
