/*
 * Client service returning the licence state for a client application id.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Services
{
    public interface ILicenceStateService : IClientService
    {
        ClientApplicationLicenceState GetApplicationLicenceState(int clientApplicationId);
    }
}
