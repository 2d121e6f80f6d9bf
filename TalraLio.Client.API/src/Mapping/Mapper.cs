using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace TalraLio.Client.API.Mapping
{
    /// <summary>
    /// Mapper class, loads mapping information into a static dictionary
    /// </summary>
    public class Mapper
    {
        /// <summary>
        /// Static dictionary containing all the C# to C# mapping expressions
        /// </summary>
        private static Dictionary<int, Expression> _maps;

        /// <summary>
        /// Mapping expressions
        /// </summary>
        internal static Dictionary<int, Expression> Maps
        {
            get
            {
                // The lazy creation is not thread-safe; two threads on first use may each create a
                // dictionary, and one set of registrations is lost.
                return _maps ??
                       (_maps = new Dictionary<int, Expression>());
            }
        }

        /// <summary>
        /// Creates mapping from a TSource to a TDest type using a supplied conversion function (object only)
        /// </summary>
        /// <typeparam name="TSource">Source object type</typeparam>
        /// <typeparam name="TDest">Destination object type</typeparam>
        /// <param name="convert">Conversion functor</param>
        public static void CreateMap<TSource, TDest>(Func<TSource, TDest> convert)
        {
            // The one-argument form is wrapped to the two-argument shape and ignores the extra
            // arguments, so Map can invoke both forms the same way.
            Expression<Func<TSource, object[], TDest>> conversionExpression =
                (source, param) => convert(source);

            // Dictionary.Add throws when the same TSource and TDest pair is registered twice.
            Maps.Add(GetUniqueHashKey<TSource, TDest>(), conversionExpression);
        }

        /// <summary>
        /// Creates mapping from a TSource to a TDest type using a supplied conversion function (object, param)
        /// </summary>
        /// <typeparam name="TSource">Source object type</typeparam>
        /// <typeparam name="TDest">Destination object type</typeparam>
        /// <param name="convert">Conversion functor</param>
        public static void CreateMap<TSource, TDest>(Func<TSource, object[], TDest> convert)
        {
            Expression<Func<TSource, object[], TDest>> conversionExpression =
                (source, param) => convert(source, param);

            Maps.Add(GetUniqueHashKey<TSource, TDest>(), conversionExpression);
        }

        /// <summary>
        /// Creates mapping from a TSource to a TDest type, where properties with common names are mapped automatically
        /// </summary>
        /// <typeparam name="TSource">Source object type</typeparam>
        /// <typeparam name="TDest">Destination object type</typeparam>
        public static void CreateMap<TSource, TDest>() where TDest : class, new()
        {
            Expression<Func<TSource, TDest>> conversionExpression =
                source => DefaultConverter<TSource, TDest>(source);

            // Registered as Func<TSource, TDest>, which Map recognises as the parameterless form.
            Maps.Add(GetUniqueHashKey<TSource, TDest>(), conversionExpression);
        }

        private static TDest DefaultConverter<TSource, TDest>(TSource sourceObject) where TDest : class, new()
        {
            PropertyInfo[] sourceProperties = typeof(TSource).GetProperties();

            TDest destObject = new TDest();

            Type type = typeof(IEnumerable);

            foreach (PropertyInfo sourceProperty in sourceProperties)
            {
                PropertyInfo[] destProperties = typeof(TDest).GetProperties();

                PropertyInfo destProperty = null;

                if (destProperties.Any(x => x.Name == sourceProperty.Name))
                {
                    destProperty = destProperties.First(x => x.Name == sourceProperty.Name);
                }

                if (destProperty != null)
                {
                    // Only scalar properties and strings are copied; collections are skipped and
                    // left as the new TDest initialised them. Same-named properties whose types
                    // cannot be assigned throw from SetValue.
                    if (destProperty.CanWrite && (!type.IsAssignableFrom(destProperty.PropertyType) || destProperty.PropertyType == typeof(string)))
                    {
                        destProperty.SetValue(destObject, sourceProperty.GetValue(sourceObject));
                    }
                }
            }

            return destObject;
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
            // Combines the two type hashes; multiplying by 31 makes the result depend on order, so
            // mapping A to B and mapping B to A get different keys. Distinct pairs can still
            // collide.
            hash = hash * 31 + typeof(TSource).GetHashCode();
            hash = hash * 31 + typeof(TDest).GetHashCode();
            return hash;
        }
    }
}
