/*
 * Creates a control worker, going through the shared message-pump manager when running under
 * terminal services and building one directly otherwise.
 */
using TalraLio.Common.Devices;

namespace TalraLio.Devices.Olympus.Control
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal class ControlWorkerFactory : IControlWorkerFactory
	{
		public IControlWorker Create(DeviceType deviceType, bool isTerminalServiceEnvironment, int eolThreshold)
		{
			if (isTerminalServiceEnvironment)
			{
                // Each call restarts the manager's pump thread and returns the worker created on
                // it.
                return MessagePumpManager.GetInstance(deviceType, eolThreshold).GetWorker();
			}
			else
			{
				return new ControlWorker(deviceType, eolThreshold);
			}
		}
	}
}
