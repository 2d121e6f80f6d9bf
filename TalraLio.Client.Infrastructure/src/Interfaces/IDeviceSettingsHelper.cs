/*
 * Reads a device-specific boolean setting by key, with a caller-given fallback.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Infrastructure.Interfaces
{
    public interface IDeviceSettingsHelper
    {
        bool GetDeviceSpecificPropertyValue(string key, bool defaultValue);
    }
}
