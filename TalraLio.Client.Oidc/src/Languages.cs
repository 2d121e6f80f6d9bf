/*
 * Holds the fixed list of login-page languages and the default used when no match is found.
 */
using System.Collections.Generic;

namespace TalraLio.Client.Oidc
{
    public static class Languages
    {
        /// <summary>
        /// The same instance is also an entry in the supported list, so an exact match on it and
        /// the fallback return one object.
        /// </summary>
        public static Language DefaultLanguage { get; } = new Language
        {
            Name = "US English",
            Code = "en-US",
            Locale = 1033
        };

        /// <summary>
        /// Order matters: LanguageHelper's language-family pass returns the first hit, so en-US
        /// wins over en-GB and fr-FR over fr-CA.
        /// </summary>
        private static readonly List<Language> SupportedLanguages = new List<Language>
        {
            new Language
            {
                Name = "German",
                Code = "de-DE",
                Locale = 1031
            },
            DefaultLanguage,
            new Language
            {
                Name = "French",
                Code = "fr-FR",
                Locale = 1036
            },
            new Language
            {
                Name = "Dutch",
                Code = "nl-NL",
                Locale = 1043
            },
            new Language
            {
                Name = "UK English",
                Code = "en-GB",
                Locale = 2057
            },
            new Language
            {
                Name = "Spanish",
                Code = "es-ES",
                Locale = 3082
            },
            new Language
            {
                Name = "French Canadian",
                Code = "fr-CA",
                Locale = 3084
            }
        };

        /// <summary>
        /// Returns the same list instance on every call, not a copy.
        /// </summary>
        public static IList<Language> GetSupported() => SupportedLanguages;

    }

    public class Language
    {
        public string Name { get; set; } //Display name at login page

        public string Code { get; set; } //Used for UiLocales

        public int Locale { get; set; } //Used when deciding the main language of the client
    }
}
