using Microsoft.Win32;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// Reads and writes the values from the Windows Registry.
    /// </summary>
    public class RegistryAccessor : IRegistryAccessor
    {
        /// <summary>
        /// Returns null when the key or the value is missing.
        /// </summary>
        public string Read(RegistryKey root, string key, string name)
        {
            return ReadValue<string>(root, key, name, null);
        }

        /// <summary>
        /// Gets a string value from the registry.
        /// </summary>
        /// <returns>The registry value, or the default value if it is missing.</returns>
        public string Read(RegistryKey root, string key, string name, string defaultValue)
        {
            return ReadValue(root, key, name, defaultValue);
        }

        /// <summary>
        /// Gets the requested value from the given registry root.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="defaultValue">The default value to return if the requested value is missing.</param>
        /// <returns>The registry value.</returns>
        private static T ReadValue<T>(RegistryKey root, string key, string name, T defaultValue)
        {
            // A missing key or value yields defaultValue. A stored value of another registry type
            // makes the cast throw InvalidCastException, for example a DWORD read as string.
            T result = defaultValue;
            using (RegistryKey registryKey = root.OpenSubKey(key))
            {
                if (registryKey != null)
                    result = (T)registryKey.GetValue(name, defaultValue);
            }

            return result;
        }

        /// <summary>
        /// Writes a string value to the registry.
        /// </summary>
        public void Write(RegistryKey root, string key, string name, string value)
        {
            Write(root, key, name, (object)value);
        }

        /// <summary>
        /// Registry DWORD values come back as boxed int, which matches T here.
        /// </summary>
        public int ReadDword(RegistryKey root, string key, string name, int defaultValue)
        {
            return ReadValue(root, key, name, defaultValue);
        }

        private static void Write(RegistryKey root, string key, string name, object value)
        {
            // CreateSubKey opens the key or creates it, so the caller needs write access to root.
            // A string is stored as a plain string value.
            using (RegistryKey registryKey = root.CreateSubKey(key))
            {
                registryKey.SetValue(name, value);
            }
        }
    }
}
