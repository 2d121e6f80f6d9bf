/*
 * Abstracts reading and writing string, binary and DWORD registry values under a subkey of a given
 * root, and listing value and subkey names.
 */
using Microsoft.Win32;

namespace TalraLio.Common.Devices.Accessors
{
    public interface IRegistryAccessor
    {
        string Read(RegistryKey root, string key, string name);
        string Read(RegistryKey root, string key, string name, string defaultValue);
        void Write(RegistryKey root, string key, string name, string value);
        byte[] ReadBinary(RegistryKey root, string key, string name);
        void WriteBinary(RegistryKey root, string key, string name, byte[] value);
        int ReadDword(RegistryKey root, string key, string name);
        /// <summary>
        /// The defaultValue overloads return that value when the subkey or the value name is
        /// absent.
        /// </summary>
        int ReadDword(RegistryKey root, string key, string name, int defaultValue);
        void WriteDword(RegistryKey root, string key, string name, int value);
        string[] GetValueNames(RegistryKey root, string key);
        string[] GetSubKeyNames(RegistryKey root, string key);
    }
}
