using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Mapping
{
    /// <summary>
    /// Static class representing a mapping extension
    /// </summary>
    public static class MapperExtension
    {
        /// <summary>
        /// Maps the TSource to TDest
        /// </summary>
        /// <typeparam name="TSource">Source type</typeparam>
        /// <typeparam name="TDest">Destination type</typeparam>
        /// <param name="source">Source object</param>
        /// <param name="args">Variable number of arguments to be passed through to the transformation functions.</param>
        /// <returns>Mapped destination object</returns>
        public static TDest Map<TSource, TDest>(this TSource source, params object[] args)
        {
            // Must use the same formula as Mapper.GetUniqueHashKey, otherwise no registered map is
            // found.
            int key = GetUniqueHashKey<TSource, TDest>();

            // If the mapping dictionary doesn't contain the mapping, fail
            if (!Mapper.Maps.ContainsKey(key))
            {
                throw new KeyNotFoundException(string.Format("Unable to locate mapping from type {0} to type {1}",
                    typeof(TSource).Name, typeof(TDest).Name));
            }

            try
            {
                if (Mapper.Maps[key] is Expression<Func<TSource, object[], TDest>> convert)
                {
                    // The expression is compiled on every call, which adds cost each time Map
                    // runs.
                    return convert.Compile().Invoke(source, args);
                }
                else if (Mapper.Maps[key] is Expression<Func<TSource, TDest>> default_convert)
                {
                    return default_convert.Compile().Invoke(source);
                }
                
                throw new Exception(string.Format("Invalid mapping for type {0} to type {1}", typeof(TSource).Name,
                    typeof(TDest).Name));                
            }
            catch (Exception e)
            {
                // All failures, including an unknown map shape, are rethrown as a plain Exception
                // whose message holds the inner exception's text, not as an InnerException.
                throw new Exception(string.Format("Failed to map type {0} to {1} error: {2}", typeof(TSource).Name,
                    typeof(TDest).Name, e));
            }
        }

        /// <summary>
        /// Gets unique hash key for source-destination mapping
        /// </summary>
        /// <typeparam name="TSource">Source object type</typeparam>
        /// <typeparam name="TDest">Destination object type</typeparam>
        /// <returns>Hash key</returns>
        private static int GetUniqueHashKey<TSource, TDest>()
        {
            int hash = 17;
            hash = hash * 31 + typeof(TSource).GetHashCode();
            hash = hash * 31 + typeof(TDest).GetHashCode();
            return hash;
        }
    }
}
