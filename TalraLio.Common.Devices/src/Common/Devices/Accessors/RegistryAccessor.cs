/*
 * Each call opens the named subkey of the given root and disposes it afterwards, and reads fall
 * back to a default when the subkey is absent. Every write goes through the private Write, which
 * creates the subkey if needed. SetValue there chooses the registry value kind from the value's
 * runtime type.
 */
using Microsoft.Win32;

namespace TalraLio.Common.Devices.Accessors
{
    public class RegistryAccessor : IRegistryAccessor
    {
        public string Read(RegistryKey root, string key, string name)
        {
            return ReadValue<string>(root, key, name, null);
        }

        public string Read(RegistryKey root, string key, string name, string defaultValue)
        {
            return ReadValue(root, key, name, defaultValue);
        }

        public void Write(RegistryKey root, string key, string name, string value)
        {
            // The object cast routes this call to the private Write. Without the cast, the call
            // would resolve to this same method and recurse.
            Write(root, key, name, (object) value);
        }

        public byte[] ReadBinary(RegistryKey root, string key, string name)
        {
            var value = new byte[0];

            using (var subKey = root.OpenSubKey(key))
            {
                if (subKey != null)
                {
                    // A missing subkey leaves the empty array, but a missing value name in an
                    // existing subkey gives null from GetValue.
                    value = (byte[]) subKey.GetValue(name);
                }
            }

            return value;
        }

        public void WriteBinary(RegistryKey root, string key, string name, byte[] value)
        {
            Write(root, key, name, (object) value);
        }

        public int ReadDword(RegistryKey root, string key, string name)
        {
            return ReadValue(root, key, name, 0);
        }

        public int ReadDword(RegistryKey root, string key, string name, int defaultValue)
        {
            return ReadValue(root, key, name, defaultValue);
        }

        public void WriteDword(RegistryKey root, string key, string name, int value)
        {
            Write(root, key, name, (object) value);
        }

        public string[] GetValueNames(RegistryKey root, string key)
        {
            // This stays null when the subkey doesn't exist, unlike ReadBinary's empty array.
            string[] values = null;

            using (var subKey = root.OpenSubKey(key))
            {
                if (subKey != null)
                {
                    values = subKey.GetValueNames();
                }
            }

            return values;
        }

        public string[] GetSubKeyNames(RegistryKey root, string key)
        {
            string[] values = null;

            using (var subKey = root.OpenSubKey(key))
            {
                if (subKey != null)
                {
                    values = subKey.GetSubKeyNames();
                }
            }

            return values;
        }

        private static T ReadValue<T>(RegistryKey root, string key, string name, T defaultValue)
        {
            var value = defaultValue;

            using (var subKey = root.OpenSubKey(key))
            {
                if (subKey != null)
                {
                    // GetValue returns defaultValue when the name is missing. The cast throws if
                    // the stored kind differs, for example a DWORD read as a string.
                    value = (T) subKey.GetValue(name, defaultValue);
                }
            }

            return value;
        }

        private static void Write(RegistryKey root, string key, string name, object value)
        {
            using (var subKey = root.CreateSubKey(key))
            {
                // SetValue infers the kind from the type: a string is stored as String, an int as
                // DWord and a byte[] as Binary.
                subKey.SetValue(name, value);
            }
        }
    }
}
