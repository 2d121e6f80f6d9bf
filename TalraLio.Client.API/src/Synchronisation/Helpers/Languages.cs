/*
 * Holds the fixed set of supported languages and the default language, built once in the static
 * constructor. LanguageHelper searches this set in list order.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Synchronisation.Helpers
{
    public static class Languages
    {
        /// <summary>
        /// List order decides which language wins a two-letter language match.
        /// </summary>
        private static readonly List<Language> SupportedLanguages;

        static Languages()
        {
            // The default is created first so that the same instance also appears in the supported
            // list. A match can therefore return DefaultLanguage itself.
            DefaultLanguage = new Language {Name = "US English", Code = "en-US", Locale = 1033};
            SupportedLanguages = new List<Language>
                                 {
                                     new Language {Name = "German", Code = "de-DE", Locale = 1031},
                                     DefaultLanguage,
                                     new Language {Name = "French", Code = "fr-FR", Locale = 1036},
                                     new Language {Name = "Dutch", Code = "nl-NL", Locale = 1043},
                                     new Language {Name = "UK English", Code = "en-GB", Locale = 2057},
                                     new Language {Name = "Spanish", Code = "es-ES", Locale = 3082},
                                     new Language {Name = "French Canadian", Code = "fr-CA", Locale = 3084},
                                 };
        }

        public static Language DefaultLanguage { get; }

        /// <summary>
        /// Returns the shared list itself, not a copy.
        /// </summary>
        public static IList<Language> GetSupported() { return SupportedLanguages; }
    }

    /// <summary>
    /// Locale holds the numeric culture id that LanguageHelper passes to the CultureInfo
    /// constructor.
    /// </summary>
    public class Language
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public int Locale { get; set; }
    }
}
