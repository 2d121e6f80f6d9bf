/*
 * Activates the comms protocol COM class from its fixed CLSID and returns it as IBHCommsProtocol.
 * Every Create call activates a new instance, and nothing here catches activation errors.
 */
using TalraLio.Interop2;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace TalraLio.Devices.Configuration.Factories
{
    [ExcludeFromCodeCoverage]
    public class CommsProtocolFactory : ICommsProtocolFactory
    {
        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <returns></returns>
        public IBHCommsProtocol Create()
        {
            Type t = Marshal.GetTypeFromCLSID(new Guid("8475C23E-1F19-481F-A78C-93DF5B298E91"));
            return (BHCommsProtocol)Activator.CreateInstance(t);
        }
    }
}
