/*
 * Caches full-entity metadata per type. It builds the metadata once through the provider under a
 * lock and returns the same instance to every later caller. Requests with a column list skip the
 * cache and go to the provider each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Data.Query
{
    internal class EntityMetadataFactory : IEntityMetadataFactory
    {
        private readonly IEntityMetadataProvider _metadataProvider;

        private readonly Dictionary<Type, EntityMetadata> _metadataCache;

        private readonly object _syncLock;

        public EntityMetadataFactory(IEntityMetadataProvider metadataProvider)
        {
            _metadataProvider = metadataProvider;
            _metadataCache = new Dictionary<Type, EntityMetadata>();
            _syncLock = new object();
        }

        public EntityMetadata GetMetadata<T>(IEnumerable<Expression<Func<object>>> columns)
            where T : class
        {
            lock (_syncLock)
            {
                var type = typeof(T);

                if (columns != null)
                {
                    // ToList gives the provider its own list, because the provider removes matched
                    // entries from the list it receives.
                    return _metadataProvider.GetMetadata<T>(columns.ToList());
                }

                // If the provider throws, nothing is cached and the next call tries again.
                if (!_metadataCache.ContainsKey(type))
                {
                    var metadata = _metadataProvider.GetMetadata<T>(null);
                    _metadataCache.Add(type, metadata);
                }

                return _metadataCache[type];
            }
        }
    }
}
