/*
 * Resolves a culture identifier in two passes over the supported list: an exact Locale match, then
 * the first entry sharing the same two-letter ISO language, else the default language.
 */
using System.Globalization;

namespace TalraLio.Client.Oidc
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

            var selectedCulture = new CultureInfo(locale);

            // For a culture such as fr-BE, this pass returns fr-FR, because it comes before fr-CA
            // in the list.
            foreach (var language in languages)
            {
                if (language.Locale != 0 &&
                    new CultureInfo(language.Locale).TwoLetterISOLanguageName == selectedCulture.TwoLetterISOLanguageName)
                {
                    return language;
                }
            }

            return Languages.DefaultLanguage;
        }
    }
}
