/*
 * Creates a client service of type T from the given session info.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Services.Interfaces
{
    internal interface IClientServiceFactory
    {
        T CreateService<T>(ISessionInfo sessionInfo) where T : IClientService;
    }
}
