namespace TalraLio.Interop2.DeviceSync
{
    /// <summary>
    /// The device sync COM class (CLSID 79ae69d1-457b-4136-898c-d7904282266c) as the interop
    /// assembly names it; CBHDeviceSyncFactory activates it and casts to this.
    /// </summary>
    public interface CBHDeviceSync1 : IBHDeviceSync1
    {
    }
}
