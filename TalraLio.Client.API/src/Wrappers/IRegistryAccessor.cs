using Microsoft.Win32;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// The public surface of <see cref="RegistryAccessor"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IRegistryAccessor
    {
        string Read(RegistryKey root, string key, string name);
        string Read(RegistryKey root, string key, string name, string defaultValue);
        void Write(RegistryKey root, string key, string name, string value);
        int ReadDword(RegistryKey root, string key, string name, int defaultValue);
    }
}
