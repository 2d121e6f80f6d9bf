/*
 * Camel-cases property names, leaves dictionary keys as written, and attaches converters for
 * TimeSpan and DateTimeOffset values.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TalraLio.Security.Identity.Serialization
{
	internal class CustomContractResolver : CamelCasePropertyNamesContractResolver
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
		/// Returning the key unchanged keeps "UserId" as it is instead of turning it into "userId".
		/// </summary>
		protected override string ResolveDictionaryKey(string dictionaryKey)
		{
			return dictionaryKey;
		}
	}
}
