using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TalraLio.Devices.Shared
{
    /// <summary>
    /// Implementation of IDictionaryWrapper.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3FE67CEC-1BA4-499E-B0B6-85F460ECEEC1")]
    public class DictionaryWrapper : IDictionaryWrapper
    {
        /// <summary>
        /// The wrapper holds a reference to the dictionary it is given rather than a copy, so
        /// changes made through either the wrapper or the original dictionary are visible to both.
        /// </summary>
        readonly IDictionary<string,object> _settings;
        
        /// <summary>
        /// Initialises a new instance of the <see cref="DictionaryWrapper"/> class.
        /// </summary>
        public DictionaryWrapper() : this(new Dictionary<string, object>())
        {
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="T:DictionaryWrapper"/> class.
        /// </summary>
        /// <param name="settings">The settings to be wrapped.</param>
        public DictionaryWrapper(IDictionary<string,object> settings)
        {
            _settings = settings;
        }
        
        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(string key, object value)
        {
            // Add throws if the key already exists; use Update to change an existing entry.
            _settings.Add(key, value);
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void Remove(string key)
        {
            // Remove is a no-op when the key is absent, so callers can remove keys without
            // checking first.
            if (_settings.ContainsKey(key))
            {
                _settings.Remove(key);
            }
        }

        /// <summary>
        /// Updates the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Update(string key, object value)
        {
            // Update only replaces an existing value; for a key that is absent it does nothing and
            // adds no entry, unlike the indexer setter on its own.
            if (_settings.ContainsKey(key))
            {
                _settings[key] = value;
            }
        }

        /// <summary>
        /// Gets the value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public object Get(string key)
        {
            if (_settings.ContainsKey(key))
            {
                return _settings[key];
            }

            // A missing key and a key stored with a null value both return null here, so use
            // Contains to tell them apart.
            return null;
        }

        /// <summary>
        /// Determines whether this instance contains the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the key exists; otherwise <c>false</c>.</returns>
        public bool Contains(string key)
        {
            return _settings.ContainsKey(key);
        }

        /// <summary>
        /// Returns a copy of the keys as an array.
        /// </summary>
        /// <returns>A copy of the keys as an array.</returns>
        public string[] Keys()
        {
            // The array is sized from Count before copying; CopyTo throws if the dictionary grows
            // between these two lines.
            string[] keys = new string[_settings.Count];
            _settings.Keys.CopyTo(keys, 0);
            return keys;
        }

        /// <summary>
        /// Returns the underlying dictionary object.
        /// </summary>
        /// <returns>The underlying dictionary.</returns>
        public IDictionary<string, object> ToDictionary()
        {
            return _settings;
        }
    }
}
