namespace TalraLio.Devices.Configuration.Enum
{
    /// <summary>
    /// Contains default and generalized values for 
    /// Device/Model based settings
    /// </summary>
    public static class DeviceDefaults
    {
        /// <summary>
        /// Top of an unsigned 16-bit range, 0 to 65535.
        /// </summary>
        public const double RecordMaxVolume = 65535;

        public const double AudioMaxVolume16Bit = 65535;
    }
}
