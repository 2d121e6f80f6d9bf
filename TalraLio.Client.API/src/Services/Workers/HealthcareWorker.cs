/*
 * Wraps the healthcare REST service for last-actioned-by changes on a task and for reading the
 * FHIR data mappings. Add, delete and split share one flow. Each validates the input, maps it to
 * that operation's request type with AutoMapper, calls the client, checks the status with
 * VerifySuccess while the response is still open, and turns any failure into an ApiException
 * through ToApiException. The client is created on first use through a Lazy and reused afterwards,
 * and the mappings are kept in an instance field once a non-empty result arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Healthcare;
using TalraLio.Rest.Client.Healthcare.Models;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Calls the healthcare service for last-actioned-by records and caches the FHIR data mappings.
    /// </summary>
    internal class HealthcareWorker : IHealthcareWorker
    {
        private readonly IApiClientFactory<IHealthcareServiceV1> _healthcareServiceFactory;
        private readonly ILogger _logger;
        private readonly IMapper _typeMapper;
        /// <summary>
        /// Lazy's default mode runs the factory only once, even when first calls arrive at the same
        /// time. If Create throws, Lazy keeps that exception and rethrows it on every later .Value,
        /// so a single failed creation affects every call on this instance.
        /// </summary>
        private readonly Lazy<IHealthcareServiceV1> _healthcareService;
        /// <summary>
        /// This is returned by reference, so every caller gets this same dictionary instance, and a
        /// change made by one caller is seen by later calls.
        /// </summary>
        private Dictionary<string, string> _cachedMappings;

        public HealthcareWorker(
            IApiClientFactory<IHealthcareServiceV1> healthcareServiceFactory,
            ILogger logger,
            IMapper mapper)
        {
            _healthcareServiceFactory = healthcareServiceFactory ?? throw new ArgumentNullException(nameof(healthcareServiceFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _healthcareService = new Lazy<IHealthcareServiceV1>(() => _healthcareServiceFactory.Create());
        }

        /// <summary>
        /// Validation throws argument exceptions before the try block, so those aren't converted to
        /// ApiException.
        /// </summary>
        public async Task AddLastActionedByAsync(HealthcareTaskActionedBy actionedBy)
        {
            ValidateActionedBy(actionedBy);
            try
            {
                // Mapping runs inside the try, so an AutoMapper failure is also reported as an
                // ApiException instead of escaping unchanged.
                var addLastActionedByRequest = _typeMapper.Map<LastActionedByAddRequest>(actionedBy);
                // The using keeps the response open while VerifySuccess reads its status and
                // reason, then disposes it whether the check succeeds or fails.
                using (var response = await _healthcareService.Value.AddLastActionedBy(addLastActionedByRequest))
                {
                    response.VerifySuccess(_logger, ()=> (ErrorCode.ERROR_API_GENERAL_FATAL, $"Failed to add LastActionedBy on Healthcare Task. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the one VerifySuccess raises, is turned into an
                // ApiException with this message.
                throw ex.ToApiException("Failed to add LastActionedBy on Healthcare Task.", _logger);
            }
        }

        public async Task DeleteLastActionedByAsync(HealthcareTaskActionedBy actionedBy)
        {
            ValidateActionedBy(actionedBy);
            try
            {
                var deleteLastActionedByRequest = _typeMapper.Map<LastActionedByDeleteRequest>(actionedBy);
                using (var response = await _healthcareService.Value.DeleteLastActionedBy(deleteLastActionedByRequest))
                {
                    response.VerifySuccess(_logger, ()=> (ErrorCode.ERROR_API_GENERAL_FATAL, $"Failed to delete LastActionedBy on Healthcare Task. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));
                }
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to delete LastActionedBy on Healthcare Task.", _logger);
            }
        }

        /// <summary>
        /// Follows the same steps as add and delete. Only the request type and the messages differ.
        /// </summary>
        public async Task SplitLastActionedByAsync(HealthcareTaskActionedBy actionedBy)
        {
            ValidateActionedBy(actionedBy);
            try
            {
                var splitLastActionedByRequest = _typeMapper.Map<LastActionedBySplitRequest>(actionedBy);
                using (var response = await _healthcareService.Value.SplitLastActionedBy(splitLastActionedByRequest))
                {
                    response.VerifySuccess(_logger, ()=> (ErrorCode.ERROR_API_GENERAL_FATAL, $"Failed to split LastActionedBy on Healthcare Task. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));
                }
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to split LastActionedBy on Healthcare Task.", _logger);
            }
        }

        /// <summary>
        /// The mappings are cached per instance. A null or empty result is never cached, so it is
        /// fetched again next time. There is no lock, so callers running at the same time may each
        /// fetch.
        /// </summary>
        public async Task<Dictionary<string, string>> GetFhirDataMappingsAsync()
        {
            try
            {                
                // Fetches when nothing is cached or the cached dictionary is empty. For example,
                // if the first call receives an empty dictionary it is stored, but the next call
                // sees zero entries and fetches again.
                if (_cachedMappings == null || !_cachedMappings.Any())
                {
                    using (var response = await _healthcareService.Value.GetFhirDataMappings())
                    {
                        response.VerifySuccess(_logger, ()=> (ErrorCode.ERROR_API_GENERAL_FATAL, $"Failed to retrieve FHIR Data Mappings. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));
                        // This is assigned only after VerifySuccess returns, so a failed response
                        // leaves whatever was cached before in place.
                        _cachedMappings = response.Content;
                    }
                }
                // A null response body becomes an empty dictionary, so callers never get null.
                return _cachedMappings ?? new Dictionary<string,string>();
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to retrieve FHIR Data Mappings.", _logger);
            }            
        }   
        
        /// <summary>
        /// Both checks look only at the argument, so invalid input is rejected without touching the
        /// mapper or the service.
        /// </summary>
        private static void ValidateActionedBy(HealthcareTaskActionedBy actionedBy)
        {
            if (actionedBy == null)
            {
                throw new ArgumentNullException(nameof(actionedBy));
            }
            // Guid.Empty counts as a missing task id.
            if (actionedBy.TaskId == Guid.Empty)
            {
                // nameof(actionedBy.TaskId) yields just "TaskId", so that is the parameter name
                // the exception reports.
                throw new ArgumentException($"Invalid Task ID: {actionedBy.TaskId}", nameof(actionedBy.TaskId));
            }
        }
    }
}
