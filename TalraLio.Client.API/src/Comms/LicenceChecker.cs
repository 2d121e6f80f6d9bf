/*
 * Asks the hub service for the licence state of each client module's application id and maps the
 * reply into client-side licence state objects. An empty module collection returns an empty list
 * without contacting the hub. Otherwise a hub instance is fetched for the call. If no returned
 * application is licensed, an AuthorisationException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Providers;
using ClientApplicationLicenceState = TalraLio.Client.API.Data.Model.ClientApplicationLicenceState;

namespace TalraLio.Client.API.Comms
{
    internal class LicenceChecker : ILicenceChecker
    {
        private readonly IHubServiceProvider _hubServiceProvider;

        public LicenceChecker(IHubServiceProvider hubServiceProvider)
        {
            _hubServiceProvider = hubServiceProvider ?? throw new ArgumentNullException("hubServiceProvider");
        }

        public List<ClientApplicationLicenceState> ValidateApplicationLicences(IReadOnlyCollection<IClientModule> clientModules)
        {
            // Each module's Module value is cast to int to form the application id sent to the
            // hub.
            var applicationIds = clientModules.Select(m => (int)m.Module).ToArray();

            if (!applicationIds.Any())
            {
                return new List<ClientApplicationLicenceState>();
            }

            var hubService = _hubServiceProvider.GetInstance();
            var licences = hubService.CheckLicenceStateForModules(applicationIds).ToList();

            var applicationLicences = licences.ConvertAll(x => new ClientApplicationLicenceState()
            {
                ApplicationId = x.ApplicationId,
                IsLicensed = x.IsLicensed,
                IsAuthorised = x.IsAuthorised
            });

            // All is true on an empty list, so an empty hub reply for a non-empty request also
            // throws AuthorisationException.
            if (applicationLicences.All(x => !x.IsLicensed))
            {
                throw new AuthorisationException();
            }

            return applicationLicences;
        }
    }
}
