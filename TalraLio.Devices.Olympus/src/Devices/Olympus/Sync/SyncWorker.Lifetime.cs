namespace TalraLio.Devices.Olympus.Sync
{
    // Opening and closing the worker: listen to the device manager and list the files of a DVR that is
    // already connected; on close stop listening, let the device go and end the manager.
    internal partial class SyncWorker
    {
        public void Initialize()
        {
            _deviceManagerWrapper.OnDeviceNotify += OnDeviceNotify;

            var device = _deviceManagerWrapper.GetFirstDevice();
            if (device != null)
            {
                _device = (Interop2.SoltaRel.IOADvrDevice)device;
                GetFileList();
            }
        }

        public void Dispose()
        {
            _deviceManagerWrapper.OnDeviceNotify -= OnDeviceNotify;

            if (_device != null)
            {
                ReleaseDevice();
            }

            _deviceManagerWrapper.Terminate();
        }
    }
}
