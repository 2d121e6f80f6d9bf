/*
 * Runs a control worker on a dedicated background thread that owns a Windows Forms message loop.
 * GetInstance stores the settings in static fields and then starts a new pump thread, aborting any
 * live one. The caller blocks until that thread has built its worker. GetWorker then returns the
 * worker created on the pump thread.
 */
using TalraLio.GalveVex;
using TalraLio.Common.Devices;
using TalraLio.Core.Wrappers;
using System.Threading;
using System.Windows.Forms;

namespace TalraLio.Devices.Olympus.Control
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal class MessagePumpManager
	{
		private readonly AutoResetEvent _messagePumpRunning = new AutoResetEvent(false);
		private IControlWorker _worker;
		private Thread _messagePump;
		private static readonly MessagePumpManager Instance = new MessagePumpManager();

		private static DeviceType _deviceType;
		private static int _eolThreshold;

		public static MessagePumpManager GetInstance(DeviceType deviceType, int eolThreshold)
		{
			// Stored before the pump starts because RunMessagePump reads them on the new thread.
			_deviceType = deviceType;
			_eolThreshold = eolThreshold;
			Instance.StartMessagePump();
			return Instance;
		}

		public void StartMessagePump()
		{
			if (_messagePump != null && _messagePump.IsAlive)
			{
				_messagePump.Abort();
			}

			_messagePump = new Thread(RunMessagePump);
			_messagePump.IsBackground = true;
			_messagePump.Start();
			// Blocks until RunMessagePump has created _worker, so GetWorker never sees the
			// previous or an unset worker. The auto-reset event rearms for the next restart.
			_messagePumpRunning.WaitOne();
		}

		private void RunMessagePump()
		{
			_worker = new ControlWorker(new DeviceManagerWrapper(_deviceType, false, new MarshalWrapper()),new MarshalWrapper(),new EOLTimer(),_eolThreshold);
			_messagePumpRunning.Set();
			// Runs a message loop with no form on this thread until the application exits it.
			Application.Run();
		}

		public IControlWorker GetWorker()
		{
			return _worker;
		}
	}
}
