/*
 * A string-keyed cache of reference-type values, with indexer access and insertion under a
 * System.Runtime.Caching item policy.
 */
using System.Runtime.Caching;

namespace TalraLio.Security.Identity.Wrappers
{
    public interface IMemoryCacheWrapper<T> where T : class
    {
        T this[string key] { get; set; }

        bool Contains(string key);

        void Add(string key, T value, CacheItemPolicy policy);
    }
}
