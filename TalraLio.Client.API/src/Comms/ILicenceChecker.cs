/*
 * Declares the contract for turning a collection of client modules into a list of their licence
 * states.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Comms
{
    internal interface ILicenceChecker
    {
        List<ClientApplicationLicenceState> ValidateApplicationLicences(IReadOnlyCollection<IClientModule> clientModules);
    }
}
