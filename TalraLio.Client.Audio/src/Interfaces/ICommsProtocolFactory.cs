/*
 * Contract for creating the comms protocol COM object.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Interfaces
{
    public interface ICommsProtocolFactory
    {
        IBHCommsProtocol Create();
    }
}
