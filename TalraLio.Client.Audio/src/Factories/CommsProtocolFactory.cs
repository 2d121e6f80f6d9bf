/*
 * Creates a new comms protocol COM object from a fixed CLSID on every call; unlike the command
 * factory, failures are not caught and go straight to the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Factories
{
    [ExcludeFromCodeCoverage]
    public class CommsProtocolFactory : ICommsProtocolFactory
    {
        public IBHCommsProtocol Create()
        {
            Type bhCommsProtocol = Type.GetTypeFromCLSID(new Guid("8475C23E-1F19-481F-A78C-93DF5B298E91"));
            return (BHCommsProtocol)Activator.CreateInstance(bhCommsProtocol);
        }
    }
}
