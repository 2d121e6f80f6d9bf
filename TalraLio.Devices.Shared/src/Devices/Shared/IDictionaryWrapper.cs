using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace TalraLio.Devices.Shared
{
    /// <summary>
    /// Wraps the <see cref="IDictionary{TKey, TValue}"/> interface for COM
    /// </summary>
    [ComVisible(true)]
    [Guid("5A867D86-B28D-48DE-AD7B-A29CC6348B07")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDictionaryWrapper
    {
        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void Add(string key, object value);

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        void Remove(string key);

        /// <summary>
        /// Updates the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void Update(string key, object value);

        /// <summary>
        /// Gets the value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        object Get(string key);

        /// <summary>
        /// Determines whether this instance contains the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the key exists; otherwise <c>false</c>.</returns>
        bool Contains(string key);

        /// <summary>
        /// Returns a copy of the keys as an array.
        /// </summary>
        /// <returns>A copy of the keys as an array.</returns>
        string[] Keys();

        /// <summary>
        /// Returns the underlying dictionary object.
        /// </summary>
        /// <returns>The underlying dictionary.</returns>
        IDictionary<string, object> ToDictionary();
    }
}
