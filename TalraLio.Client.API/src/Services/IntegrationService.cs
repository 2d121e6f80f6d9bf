using System;
using System.Collections.Generic;

using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Provides functions for interacting with the server integration service.
    /// </summary>
    public class IntegrationService : IIntegrationService
    {
        private readonly IIntegrationServiceWorker _worker;

        /// <summary>
        /// Initialises a new instance of the <see cref="IntegrationService"/> class.
        /// </summary>
        /// <param name="worker">
        /// The worker.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when any arguments are null.
        /// </exception>
        public IntegrationService(IIntegrationServiceWorker worker)
        {
            _worker = worker ?? throw new ArgumentNullException(nameof(worker));
        }

        #region IIntegrationService

        /// <summary>
        /// The ids and the result pass through unchanged. Null and empty input handling is left to
        /// the worker.
        /// </summary>
        public IEnumerable<IntegrationConfiguration> GetConfigs(IEnumerable<Guid> integrationIds)
        {
            return _worker.GetConfigs(integrationIds);
        }

        #endregion
    }
}
