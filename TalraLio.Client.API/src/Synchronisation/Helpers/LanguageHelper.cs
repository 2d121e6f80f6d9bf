/*
 * Maps a user locale id to a supported Language in three steps: an exact locale match, then a
 * match on the two-letter ISO language of the cultures, then the default language.
 */
using System.Globalization;

namespace TalraLio.Client.API.Synchronisation.Helpers
{
    public class LanguageHelper : ILanguageHelper
    {
        public Language GetBestMatch(int locale)
        {
            var languages = Languages.GetSupported();
            foreach (var language in languages)
            {
                if (language.Locale == locale)
                {
                    return language;
                }
            }

            // An unknown locale id makes the CultureInfo constructor throw.
            var userLanguage = new CultureInfo(locale);            
            foreach (var language in languages)
            {
                if (language.Locale != 0)
                {
                    var supportedLocale = new CultureInfo(language.Locale);
                    
                    // The first match in list order wins. For example, 3081 (en-AU) has no exact
                    // entry, and "en" matches US English before UK English.
                    if (supportedLocale.TwoLetterISOLanguageName == userLanguage.TwoLetterISOLanguageName)
                    {
                        return language;
                    }
                }
            }
            
            return Languages.DefaultLanguage;
        }
    }
}
