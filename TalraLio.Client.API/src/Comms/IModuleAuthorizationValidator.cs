/*
 * Maps a read-only set of client modules to a list of licence states, for use inside this
 * assembly.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Comms
{
    internal interface IModuleAuthorizationValidator
    {
        List<ClientApplicationLicenceState> ValidateApplicationModules(IReadOnlyCollection<IClientModule> clientModules);
    }
}
