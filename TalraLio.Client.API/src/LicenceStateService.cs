using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using Unity;
using System;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Client API service for managing data about the state of an application's licence.
    /// </summary>
    internal class LicenceStateService : ILicenceStateService, IClientService
    {
        private readonly ILicenceStateWorker _licenceStateWorker;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceStateService"/> class.
        /// </summary>
        /// <param name="licenceStateWorker">Licence state worker.</param>
        public LicenceStateService(ILicenceStateWorker licenceStateWorker)
        {
            // Failing at construction means a missing worker is found at resolve time, not on the
            // first licence lookup.
            if (licenceStateWorker == null)
            {
                throw new ArgumentNullException(nameof(licenceStateWorker));
            }

            _licenceStateWorker = licenceStateWorker;
        }

        /// <summary>
        /// Gets the application licence state for a given client application.
        /// </summary>
        /// <param name="clientApplicationId">Client application id.</param>
        /// <returns>Client application licence state.</returns>
        public ClientApplicationLicenceState GetApplicationLicenceState(int clientApplicationId)
        {
            // The id is passed on unchanged. No range or existence check is done here, so those
            // rules belong to the worker.
            return _licenceStateWorker.GetApplicationLicenceState(clientApplicationId);
        }
    }
}
