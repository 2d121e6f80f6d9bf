/*
 * Removes language texts that do not match the current user's best supported locale. Texts with
 * locale 0 are always kept. The best locale is looked up from the session on the first Filter call
 * and cached for this instance.
 */
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Synchronisation.Helpers;

namespace TalraLio.Client.API.Synchronisation.Filters
{
    internal class LanguageFilter : IContentFilter
    {
        private readonly ISessionManager _sessionManager;
        private readonly ILanguageHelper _languageHelper;
        /// <summary>
        /// Stays null until the first Filter call. After that, a change of session does not affect
        /// this instance.
        /// </summary>
        private int? _bestMatchLocale;

        public LanguageFilter(ISessionManager sessionManager, ILanguageHelper languageHelper)
        {
            _sessionManager = sessionManager;
            _languageHelper = languageHelper;
        }

        public void Filter(SyncContent content)
        {
            if (!_bestMatchLocale.HasValue)
            {
                _bestMatchLocale = GetBestMatchLocale();
            }

            // Example: with a best match of 1033 and texts at locales 0, 1033 and 1031, only the 0
            // and 1033 entries remain. When the best match is 0, only locale 0 texts remain.
            content.LanguagesText.RemoveAll(x => x.Locale != 0 && x.Locale != _bestMatchLocale.Value);
        }

        private int GetBestMatchLocale()
        {
            var session = _sessionManager.GetSession();
            // With no session or no user info, the result falls back to 0.
            if (session?.SessionInfo.UserInfo != null)
            {
                var userLanguage = _languageHelper.GetBestMatch(session.SessionInfo.UserInfo.Locale);
                if (userLanguage != null)
                {
                    return userLanguage.Locale;
                }
            }

            return 0;
        }
    }
}
