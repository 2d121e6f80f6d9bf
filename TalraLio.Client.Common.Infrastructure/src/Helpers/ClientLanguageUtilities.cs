/*
 * Maps any culture onto one the client supports. An exact match from the supported list is
 * returned as is; otherwise the two-letter language picks a fixed regional culture, and anything
 * else falls back to en-GB.
 */
using System.Collections.Generic;
using System.Globalization;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class ClientLanguageUtilities : IClientLanguageUtilities
    {
        public static readonly CultureInfo DefaultClientCulture = CultureInfo.GetCultureInfo("en-GB");
        public static readonly CultureInfo GermanClientCulture = CultureInfo.GetCultureInfo("de-DE");
        public static readonly CultureInfo SpanishClientCulture = CultureInfo.GetCultureInfo("es-ES");
        public static readonly CultureInfo FrenchClientCulture = CultureInfo.GetCultureInfo("fr-FR");
        public static readonly CultureInfo DutchClientCulture = CultureInfo.GetCultureInfo("nl-NL");

        /// <summary>
        /// Builds a new list on every read, so each GetSupportedCulture call allocates one and a
        /// caller changing the list affects no one else.
        /// </summary>
        public List<CultureInfo> SupportedLanguages => new List<CultureInfo>
        {
            GermanClientCulture,
            SpanishClientCulture,
            DefaultClientCulture,
            CultureInfo.GetCultureInfo("en-US"),
            FrenchClientCulture,
            CultureInfo.GetCultureInfo("fr-CA"),
            DutchClientCulture
        };

        public CultureInfo GetSupportedCulture(CultureInfo culture)
        {
            // Contains uses CultureInfo equality, so en-US and fr-CA pass through unchanged, while
            // de-AT misses here and the switch turns it into de-DE. A null culture passes Contains
            // as false and then throws NullReferenceException on the switch.
            if (SupportedLanguages.Contains(culture)) return culture;

            switch (culture.TwoLetterISOLanguageName)
            {
                case "de":
                    return GermanClientCulture;
                case "es":
                    return SpanishClientCulture;
                case "fr":
                    return FrenchClientCulture;
                case "nl":
                    return DutchClientCulture;
                // Any unlisted language, for example it-IT, gets en-GB.
                default:
                    return DefaultClientCulture;
            }
        }
    }
}
