using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Healthcare task operations. Each call requires an active session before reaching the worker.
    /// </summary>
    internal class HealthcareService : IHealthcareService
    {
        private readonly IHealthcareWorker _worker;
        private readonly ISessionInfo _sessionInfo;

        public HealthcareService(IHealthcareWorker worker, ISessionInfo sessionInfo)
        {
            _worker = worker;
            _sessionInfo = sessionInfo;
        }

        /// <summary>
        /// Asynchronously updates the Last Actioned By property of a Healthcare Task.
        /// </summary>
        /// <param name="actionedBy">An instance of <see cref="HealthcareTaskActionedBy"/></param>
        /// <returns>An asynchronous task.</returns>
        public async Task AddLastActionedByAsync(HealthcareTaskActionedBy actionedBy)
        {
            // Arguments are validated before the session check, so bad input reports an argument
            // error even while offline.
            ValidateActionedBy(actionedBy);
            VerifyServerStatus();

            await _worker.AddLastActionedByAsync(actionedBy);
        }

        /// <summary>
        /// Asynchronously deletes a specified Last Actioned By of a Healthcare Task.
        /// </summary>
        /// <param name="actionedBy">An instance of <see cref="HealthcareTaskActionedBy"/></param>
        /// <returns>An asynchronous task.</returns>
        public async Task DeleteLastActionedByAsync(HealthcareTaskActionedBy actionedBy)
        {
            ValidateActionedBy(actionedBy);
            VerifyServerStatus();

            await _worker.DeleteLastActionedByAsync(actionedBy);
        }

        /// <summary>
        /// Asynchronously splits a specified Last Actioned By of a Healthcare Task.
        /// </summary>
        /// <param name="actionedBy">An instance of <see cref="HealthcareTaskActionedBy"/></param>
        /// <returns>An asynchronous task.</returns>
        public async Task SplitLastActionedByAsync(HealthcareTaskActionedBy actionedBy)
        {
            ValidateActionedBy(actionedBy);
            VerifyServerStatus();

            await _worker.SplitLastActionedByAsync(actionedBy);
        }

        /// <summary>
        /// Asynchronously retrieves a list of mappings between healthcare fields and dictation fields.
        /// </summary>
        /// <returns>An asynchronous task.</returns>
        public async Task<Dictionary<string, string>> GetFhirDataMappingsAsync()
        {
            // No argument to validate here. Only the session state gates this call.
            VerifyServerStatus();

            return await _worker.GetFhirDataMappingsAsync();
        }

        private static void ValidateActionedBy(HealthcareTaskActionedBy actionedBy)
        {
            if (actionedBy == null)
            {
                throw new ArgumentNullException(nameof(actionedBy));
            }

            // An empty Guid is rejected. The parameter name is reported as "TaskId", the property,
            // rather than the argument name.
            if (actionedBy.TaskId == Guid.Empty)
            {
                throw new ArgumentException($"Invalid Task ID: {actionedBy.TaskId}", "TaskId");
            }
        }

        private void VerifyServerStatus()
        {
            // A missing session is treated the same as an inactive one.
            var sessionActive = _sessionInfo != null && _sessionInfo.State == State.Active;
            if (!sessionActive)
            {
                throw new ApiException(ErrorCode.ServerUnavailable);
            }
        }
    }
}
