/*
 * Fetches form definitions from a form worker, passing along the session info given at
 * construction on every call. Both methods log the failure message and leave with an ApiException,
 * but only the lookup by Id lets an ApiException from the worker through unchanged.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.Logging;
using System;
using ILogger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Wraps form lookups so that every failure leaves this service as an ApiException, logged once
    /// with the reason.
    /// </summary>
    internal class FormService : IFormService
    {
        private readonly IFormWorker _formWorker;
        private readonly ILogger _logger;
        private readonly ISessionInfo _sessionInfo;

        /// <summary>
        /// Every dependency is rejected on null here, so the methods below use the fields without
        /// checks.
        /// </summary>
        public FormService(IFormWorker formWorker, ILogger logger, ISessionInfo sessionInfo)
        {
            _formWorker = formWorker ?? throw new ArgumentNullException(nameof(formWorker));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _sessionInfo = sessionInfo ?? throw new ArgumentNullException(nameof(sessionInfo));
        }

        public Form GetFormDefinitionById(Guid formId)
        {
            try
            {
                return _formWorker.GetFormDefinitionById(formId, _sessionInfo);
            }
            catch(ApiException ex)
            {
                // An ApiException from the worker is logged by message and rethrown with its stack
                // trace kept.
                _logger.Error($"Failed to get form definition by Id, error: {ex.Message}");
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error($"Failed to get form definition by Id, error: {ex.Message}");
                // Other exceptions are converted with a message pointing to the event logs, and no
                // logger is passed to ToApiException.
                throw ex.ToApiException("Failed to get form definition by Id. Please see event logs for more details.");
            }
        }
        /// <summary>
        /// Unlike the lookup by Id, every failure here, ApiException included, is wrapped again.
        /// </summary>
        public string GetFormDefinitionJsonByInstanceId(Guid id)
        {
            try
            {
                // The Guid here identifies a form instance, not a form definition, and the result
                // is raw JSON text.
                return _formWorker.GetFormDefinitionJsonByInstanceId(id, _sessionInfo);
            }
            catch (Exception ex)
            {
                // The failure is logged before wrapping, so the worker's own message reaches only
                // the log.
                _logger.Error($"Failed to get form definition for InstanceId, error: {ex.Message}");
                throw ex.ToApiException("Failed to get form definition by InstanceId. Please see event logs for more details.");
            }
        }
    }
}
