/*
 * Newtonsoft contract resolver that gives camel-case property names while leaving dictionary keys
 * unchanged, and attaches millisecond TimeSpan and local-offset DateTimeOffset converters to those
 * types' contracts.
 */
using Newtonsoft.Json.Serialization;
using System;

namespace TalraLio.Client.Oidc.Serialization
{
    class CustomContractResolver : CamelCasePropertyNamesContractResolver
    {
        protected override JsonContract CreateContract(Type objectType)
        {
            var contract = base.CreateContract(objectType);

            if (objectType == typeof(TimeSpan))
            {
                contract.Converter = new TimeSpanConverter();
            }

            if (objectType == typeof(DateTimeOffset))
            {
                contract.Converter = new DateTimeOffsetConverter();
            }

            return contract;
        }

        /// <summary>
        /// Returning the key as-is stops camel-casing of dictionary keys.
        /// </summary>
        protected override string ResolveDictionaryKey(string dictionaryKey)
        {
            return dictionaryKey;
        }
    }
}
