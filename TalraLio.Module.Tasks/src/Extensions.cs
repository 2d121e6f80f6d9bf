/*
 * Extension helpers for reading typed values from query-string collections, turning an HTTP status
 * code into its reason phrase, wrapping a sequence of disposables as one IDisposable, and mapping
 * int arrays to enum names. GetValue delegates to TryGetValue, and TryParse reads through it as
 * well. TryGetValue and TryGetArrayValue convert text with the TypeDescriptor converter for T. On
 * a missing key or a failed conversion they fall back to the factory result or the default value.
 * ParseQueryString turns a web resource request's query into the collection these readers take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel;
using TalraLio.Client.API.Model;
using TalraLio.Shared.WebBrowserControl;
using TalraLio.Module.Tasks.Models;
using System.Net;
using System.Collections.Specialized;
using TalraLio.Module.Tasks.Helpers;

namespace TalraLio.Module.Tasks
{
    public static class Extensions
    {
        public static string ToStatusText(this HttpStatusCode statusCode)
        {
            return HttpWorkerRequest.GetStatusDescription((int)statusCode);
        }

        public static T GetValue<T>(this NameValueCollection nameValueCollection, string name, Func<T> defaultValueFactory = null)
        {
            // When a factory is given, a missing or unconvertible value returns the factory's
            // result instead of throwing. Without a factory, both cases throw.
            if (!nameValueCollection.TryGetValue(name, out var value, defaultValueFactory) && defaultValueFactory == null)
            {
                throw new ArgumentException($"{name} not in collection", nameof(name));
            }
            return value;
        }

        public static bool TryGetValue<T>(
            this NameValueCollection nameValueCollection, string name, out T value, Func<T> defaultValueFactory = null)
        {
            if (nameValueCollection == null) throw new ArgumentNullException(nameof(nameValueCollection));
            // The collection returns null for an absent key. For a key repeated in the query it
            // returns the values joined with commas, and that joined text reaches the converter as
            // one string.
            string text = nameValueCollection[name];
            if (text == null)
            {
                value = defaultValueFactory != null ? defaultValueFactory() : default(T);
                return false;
            }
            try
            {
                // Any converter exception, for example "abc" read as an int, is caught below and
                // reported as false with the fallback value.
                value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(text);
                return true;
            }
            catch
            {
                value = defaultValueFactory != null ? defaultValueFactory() : default(T);
                return false;
            }
        }

        public static bool TryGetArrayValue<T>(
            this NameValueCollection nameValueCollection, string name, out T[] value, Func<T[]> defaultValueFactory = null)
        {
            if (nameValueCollection == null) throw new ArgumentNullException(nameof(nameValueCollection));
            string text = nameValueCollection[name];
            if (text == null)
            {
                value = defaultValueFactory != null ? defaultValueFactory() : null;
                return false;
            }
            try
            {
                var converter = TypeDescriptor.GetConverter(typeof(T));
                // For example, "1,2,3" with T as int gives [1,2,3], and repeated keys such as
                // id=1&id=2 arrive as "1,2" and split the same way. One bad element fails the
                // whole array, so value becomes the fallback, never a partial array.
                value = (from x in text.Split(',')
                         select (T)converter.ConvertFromString(x))
                    .ToArray();
                return true;
            }
            catch (Exception)
            {
                value = defaultValueFactory != null ? defaultValueFactory() : null;
                return false;
            }
        }

        public static NameValueCollection ParseQueryString(this IWebResourceRequest request)
        {
            // HttpUtility.ParseQueryString skips the leading '?' that Uri.Query includes and
            // URL-decodes names and values.
            return HttpUtility.ParseQueryString(request.Uri.Query);
        }

        public static bool TryParse<T>(this NameValueCollection queryParameters, string key, out T value)
        {
            // The raw text is read as a string, and only DateTime, Guid and bool are parsed. Any
            // other T, or text that doesn't parse, yields default and false.
            if (queryParameters.TryGetValue(key, out string paramValue))
            {
                if (typeof(T) == typeof(DateTime) &&
                DateTime.TryParse(paramValue, out DateTime dateTimeVal))
                {
                    // The cast goes through object because T is generic; the typeof check above
                    // has already made sure T is DateTime.
                    value = (T)(object)dateTimeVal;
                    return true;
                }
                if (typeof(T) == typeof(Guid) &&
                Guid.TryParse(paramValue, out Guid guidVal))
                {
                    value = (T)(object)guidVal;
                    return true;
                }
                if (typeof(T) == typeof(bool) &&
                bool.TryParse(paramValue, out bool boolVal))
                {
                    value = (T)(object)boolVal;
                    return true;
                }
            }
            value = default;
            return false;
        }

        public static IDisposable AsDisposable<T>(this IEnumerable<T> items) where T : IDisposable => new EnumerableDisposer<T>(items);

        public static string[] ToEnumNames<TEnum>(this int[] values) where TEnum: Enum
        {
            // Null input gives an empty array, not null.
            if (values == null) return Array.Empty<string>();
            // Values not defined in TEnum are dropped rather than failing, so the output can be
            // shorter than the input. For an enum defining only 0 and 1, [0, 5, 1] gives two
            // names.
            return (from v in values
                    select Enum.IsDefined(typeof(TEnum), v) ? Enum.GetName(typeof(TEnum), v) : null)
                .Where(name => name != null)
                .ToArray();
        }
    }
}
