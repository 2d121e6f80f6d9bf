/*
 * Contract for a worker that is connected to an IBHCommand, disconnected, and given recorder
 * CommandType values.
 */
using TalraLio.Interop2;

namespace TalraLio.Devices.Olympus.Control
{
    internal interface IControlWorker
    {
        void Connect(IBHCommand pICommand);
        void Disconnect();
        void OnRecorderCommand(CommandType command);
    }
}
