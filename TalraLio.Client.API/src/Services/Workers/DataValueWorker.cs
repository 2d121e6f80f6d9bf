/*
 * Serves data-source values in two ways. Values kept in the local store are read and upserted
 * through units of work from the worker base. Client and matter values are fetched page by page
 * from the profiling service and converted to API models along with a total count. The async
 * GetValues picks its path by comparing the data source id with the two ids on
 * ApiClientMatterConverter. The profiling client is built lazily, so local-only use never creates
 * it, and the form and validation members are obsolete and only throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Extensions;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using DataValue = TalraLio.Client.API.Data.Model.DataValue;

namespace TalraLio.Client.API.Services.Workers
{
    internal class DataValueWorker : WorkerBase<DataValue, Model.DataValue>, IDataValueWorker
    {
        private readonly ILogger _logger;
        private readonly IApiClientMatterConverter _apiClientMatterConverter;
        /// <summary>
        /// Wrapped in Lazy so the factory's Create runs once, on the first remote query, rather
        /// than at construction.
        /// </summary>
        private readonly Lazy<IProfilingServiceV1> _profilingServiceV1;

        public DataValueWorker(IUnitOfWorkProvider unitOfWorkProvider, IConverterProvider converterProvider,
            ILogger logger, IApiClientFactory<IProfilingServiceV1> serviceFactory, IApiClientMatterConverter apiClientMatterConverter)
            : base(unitOfWorkProvider, converterProvider)
        {
            // Only the factory is null-checked; the logger and converter are stored as given.
            if (serviceFactory == null)
            {
                throw new ArgumentNullException(nameof(serviceFactory));
            }

            this._profilingServiceV1 = new Lazy<IProfilingServiceV1>(serviceFactory.Create);

            _logger = logger;
            _apiClientMatterConverter = apiClientMatterConverter;
        }

        public IEnumerable<Model.DataValue> GetValues(Guid sourceId)
        {
            return GetLocalDataValues(sourceId);
        }

        /// <summary>
        /// Obsolete; calling it always throws NotImplementedException.
        /// </summary>
        [Obsolete]
        public Dictionary<Guid, Model.DataValue[]> GetValuesForForm(Guid formId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns one page of clients or matters with the server's total count. clientId is used
        /// only on the matter path, where it goes to both the request and the converter.
        /// </summary>
        public async Task<QueryResult<Model.DataValue>> GetValues(Guid dataSourceId, Rest.Client.Tasks.Queries.FilteredQueryParameters filteredQueryParameters, string clientId)
        {
            Model.DataValue[] dataValues;
            int totalCount;

            if (dataSourceId == ApiClientMatterConverter.ClientDataSourceId)
            {
                // The locale is fixed to en-GB. The response is disposed when this block ends,
                // which is why the converted values are copied into an array first.
                using var clientsResponse = await _profilingServiceV1.Value.GetClients(filteredQueryParameters:filteredQueryParameters, locale: "en-GB");
                this.AssertFailure(clientsResponse, _logger);

                // The total comes from the first X-Total-Count header value: "42" gives 42, and a
                // missing header or an empty value list gives 0. A non-numeric value makes
                // int.Parse throw FormatException.
                totalCount = clientsResponse.Headers.TryGetValues("X-Total-Count", out var xTotalCount) ? int.Parse(xTotalCount.FirstOrDefault() ?? "0") : 0;
                dataValues = _apiClientMatterConverter.ToApiModel(clientsResponse.Content).ToArray();
            
            }
            else if (dataSourceId == ApiClientMatterConverter.MatterDataSourceId)
            {

                using var mattersResponse = await _profilingServiceV1.Value.GetMatters(clientId, filteredQueryParameters:filteredQueryParameters, locale: "en-GB");
                this.AssertFailure(mattersResponse, _logger);
                
                totalCount = mattersResponse.Headers.TryGetValues("X-Total-Count", out var xTotalCount) ? int.Parse(xTotalCount.FirstOrDefault() ?? "0") : 0;
                dataValues = _apiClientMatterConverter.ToApiModel(clientId, mattersResponse.Content).ToArray();
            }
            else
            {
                // Any other id is logged as a warning and rejected with ApiException, and no call
                // is made to the service.
                _logger.Warn($"Data source {dataSourceId} is not supported.");
                throw new ApiException($"Data source {dataSourceId} is not supported.");
            }

            return new QueryResult<Model.DataValue>(dataValues, totalCount);
        }


        private IEnumerable<Model.DataValue> GetLocalDataValues(Guid sourceId)
        {
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(false, false))
            {
                IRepository<DataValue> repository = uow.GetRepository<DataValue>();
                List<DataValue> dataValueQuery = repository.GetAll().Where(f => f.SourceId == sourceId).ToList();
                // The values are converted and listed before the unit of work is disposed, so
                // nothing is enumerated after it closes.
                return dataValueQuery.Select(DataToApiModel).ToList();
            }
        }


        /// <summary>
        /// Sets the values of a Data Element. Existing local records for the specific source are updated,
        /// the other requested records are added.
        /// </summary>
        public void SetValues(IEnumerable<Model.DataValue> dataValues)
        {
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(true, true))
            {
                IRepository<DataValue> repoDataValue = uow.GetRepository<DataValue>();
                // Both sequences are deferred: inputs are converted as the loop reaches them, and
                // the Local filter is enumerated again for each FirstOrDefault lookup.
                var modelDataValues = dataValues.Select(ApiToDataModel);
                IEnumerable<DataValue> existingDataValues = repoDataValue.GetAll().Where(f => f.Local);

                foreach (var modelDataValue in modelDataValues)
                {
                    // A match needs Id, SourceId and ParentId all equal on a record marked Local.
                    // A non-local record with the same keys does not match, so the input is added
                    // as a new record.
                    var currentDataValue = existingDataValues.FirstOrDefault(x =>
                                               x.Id == modelDataValue.Id &&
                                               x.SourceId == modelDataValue.SourceId &&
                                               x.ParentId == modelDataValue.ParentId);

                    if (currentDataValue != null)
                    {
                        // On a match only Order and Value are copied onto the existing record; its
                        // other fields keep their stored values.
                        currentDataValue.Order = modelDataValue.Order;
                        currentDataValue.Value = modelDataValue.Value;
                    }
                    else
                    {
                        repoDataValue.Add(modelDataValue);
                    }
                }

                // Save runs once, after every input is processed; with an empty input it runs with
                // no changes.
                uow.Save();
            }
        }

        /// <summary>
        /// Obsolete, like the two validators below; each always throws NotImplementedException.
        /// </summary>
        [Obsolete]
        public ParentChildValid ValidateParentChildValue(Guid parentSourceId, string parentValue, Guid childSourceId, string childValue)
        {
            throw new NotImplementedException();
        }

        [Obsolete]
        public bool ValidateValue(Guid sourceId, string value)
        {
            throw new NotImplementedException();
        }

        [Obsolete]
        public bool ValidateValueForParent(Guid sourceId, string value, string parentValue)
        {
            throw new NotImplementedException();
        }
    }
}
