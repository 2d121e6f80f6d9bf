/*
 * Supplies IBHCommsProtocol instances so callers need not create the COM object themselves.
 */
using TalraLio.Interop2;

namespace TalraLio.Devices.Configuration.Factories
{
    public interface ICommsProtocolFactory
    {
        IBHCommsProtocol Create();
    }
}
