namespace TalraLio.Client.Module.Devices.View
{
    /// <summary>
    /// The device selection view; navigated to by name, its view model does the work.
    /// </summary>
    public interface IDeviceSelectionView
    {
    }
}
