/*
 * Builds camel-case JSON contracts but attaches a milliseconds converter to TimeSpan and a
 * local-offset converter to DateTimeOffset, and leaves dictionary keys unchanged.
 */
using Newtonsoft.Json.Serialization;

namespace TalraLio.Client.API.Serialization
{
    internal class CustomContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override Newtonsoft.Json.Serialization.JsonContract CreateContract(System.Type objectType)
        {
            Newtonsoft.Json.Serialization.JsonContract contract = base.CreateContract(objectType);
            // Only these two types get a custom converter; every other type keeps the base
            // camel-case contract.
            if (objectType == typeof(System.TimeSpan)) {
                contract.Converter = new TimeSpanConverter();
            }
            if (objectType == typeof(System.DateTimeOffset)) {
                contract.Converter = new DateTimeOffsetConverter();
            }

            return contract;
        }

        /// <summary>
        /// Returning the key as given stops the camel-case base from rewriting dictionary keys, so
        /// a key "FooBar" is written as "FooBar", not "fooBar".
        /// </summary>
        protected override string ResolveDictionaryKey(string dictionaryKey) => dictionaryKey;
    }
}
