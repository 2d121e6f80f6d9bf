/*
 * Wraps the data value worker so that its calls report failures as ApiException: reading a
 * source's values, reading a form's values keyed by Guid, paged search, saving values, and
 * checking single or parent-child values. Each method passes its arguments straight to the worker
 * inside the same try block. An ApiException raised below is rethrown untouched, and any other
 * exception is turned into one using the shared resource message and the logger.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Properties;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services
{
    internal class DataValueService : IDataValueService
    {
        private readonly IDataValueWorker _dataValueWorker;
        private readonly ILogger _logger;

        /// <summary>
        /// All three arguments must be non-null; a null one throws ArgumentNullException naming
        /// that parameter before any field is set.
        /// </summary>
        public DataValueService(IDataValueWorker formWorker, ILogger logger, ISessionInfo sessionInfo)
        {
            if (formWorker == null)
            {
                throw new ArgumentNullException(nameof(formWorker));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            
            if (sessionInfo == null)
            {
                throw new ArgumentNullException(nameof(sessionInfo));
            }

            _dataValueWorker = formWorker;
            _logger = logger;
        }

        public IEnumerable<DataValue> GetValues(Guid dataSourceId)
        {
            try
            {
                return _dataValueWorker.GetValues(dataSourceId);
            }
            catch (ApiException)
            {
                // A bare throw keeps the original stack trace, and catching ApiException first
                // stops the general handler below from wrapping it a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception becomes an ApiException built by ToApiException from the
                // shared DataValueService resource message and the logger, and that result is
                // thrown here.
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }

        public Dictionary<Guid, DataValue[]> GetValuesForForm(Guid formId)
        {
            try
            {
                return _dataValueWorker.GetValuesForForm(formId);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }

        public async Task<QueryResult<DataValue>> GetValuesWithSearch(Guid dataSourceId, FilteredQueryParameters filteredQueryParameters, string parentFilterValue)
        {
            try
            {
                // Awaiting inside the try means a faulted worker task is caught and converted by
                // the same handlers, instead of reaching the caller as a raw exception.
                return await _dataValueWorker.GetValues(dataSourceId, filteredQueryParameters, parentFilterValue);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }

        public void SetValues(IEnumerable<DataValue> values)
        {
            try
            {
                // Values are passed as given; a null or empty sequence is not checked here and is
                // left to the worker.
                _dataValueWorker.SetValues(values);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }

        public ParentChildValid ValidateParentChildValue(Guid parentSourceId, string parentValue, Guid childSourceId, string childValue)
        {
            try
            {
                // The parent and child source ids and values are forwarded in the same order, and
                // the returned ParentChildValid comes from the worker unaltered.
                return _dataValueWorker.ValidateParentChildValue(parentSourceId, parentValue, childSourceId, childValue);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }

        public bool ValidateValue(Guid sourceId, string value)
        {
            try
            {
                return _dataValueWorker.ValidateValue(sourceId, value);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }

        /// <summary>
        /// Same wrapping as ValidateValue, with parentValue forwarded as the third argument.
        /// </summary>
        public bool ValidateValueForParent(Guid sourceId, string value, string parentValue)
        {
            try
            {
                return _dataValueWorker.ValidateValueForParent(sourceId, value, parentValue);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DataValueService_ApiExceptionMessage, _logger);
            }
        }
    }
}
