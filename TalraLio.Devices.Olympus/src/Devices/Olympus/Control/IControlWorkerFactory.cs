/*
 * Factory that builds an IControlWorker from a device type, a terminal-service flag and an
 * eolTimer value.
 */
namespace TalraLio.Devices.Olympus.Control
{
    internal interface IControlWorkerFactory
    {
        IControlWorker Create(DeviceType deviceType, bool isTerminalServiceEnvironment, int eolTimer);
    }
}
