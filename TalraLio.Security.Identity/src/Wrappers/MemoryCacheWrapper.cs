/*
 * A typed view over the shared default MemoryCache that prefixes every key with a GUID.
 */
using System;
using System.Runtime.Caching;

namespace TalraLio.Security.Identity.Wrappers
{
	public class MemoryCacheWrapper<T> : IMemoryCacheWrapper<T> where T : class
	{
		private static readonly MemoryCache MemoryCache = MemoryCache.Default;
		/// <summary>
		/// Static fields exist once per closed generic type, so each T gets its own random prefix.
		/// Wrappers for two different types never read each other's entries under the same key.
		/// </summary>
		private static readonly string KeyPrefix = Guid.NewGuid().ToString();

		public bool Contains(string key)
		{
			return MemoryCache.Contains(CreateKey(key));
		}

		public void Add(string key, T value, CacheItemPolicy policy)
		{
			MemoryCache.Add(new CacheItem(CreateKey(key), value), policy);
		}

		public T this[string key]
		{
			// A missing key reads as null.
			get { return MemoryCache[CreateKey(key)] as T; }
			set { MemoryCache[CreateKey(key)] = value; }
		}

		private string CreateKey(string key)
		{
			return KeyPrefix + key;
		}
	}
}
