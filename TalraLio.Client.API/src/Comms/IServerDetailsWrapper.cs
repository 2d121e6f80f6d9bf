/*
 * Declares the contract for probing whether the server is reachable and reading its company id.
 */
using System;

namespace TalraLio.Client.API.Comms
{
    public interface IServerDetailsWrapper
    {
        bool IsServerOnline();
        Guid? GetCompanyId();
    }
}
