/*
 * Performs a login where the token comes back directly in the redirect URL, with no token request.
 * A fresh random state is baked into the login URL at construction. HandleRedirection accepts a
 * redirect only if its state matches, then reads the access token and lifetime straight from the
 * URL fragment.
 */
using System;
using System.Security;
using System.Threading.Tasks;
using System.Web;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Models;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Utility;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication
{
    internal class LegacyLoginStrategy : ILoginStrategy
    {
        private readonly Guid _state;

        public LegacyLoginStrategy(IUrlProvider urlProvider)
        {
            if (urlProvider == null)
            {
                throw new ArgumentNullException(nameof(urlProvider));
            }

            _state = Guid.NewGuid();
            LoginUrl = urlProvider.GetLegacyLoginUrl($"{_state}");
        }

        /// <summary>
        /// The chained constructor first builds a URL from a random Guid; both fields are then
        /// overwritten with the given state.
        /// </summary>
        internal LegacyLoginStrategy(IUrlProvider urlProvider, Guid state) : this(urlProvider)
        {
            _state = state;
            LoginUrl = urlProvider.GetLegacyLoginUrl($"{_state}");
        }

        public string LoginUrl { get; }

        public Task<AuthenticationToken> HandleRedirection(string url)
        {
            var uri = new Uri(url);
            // The values follow '#', so the fragment is parsed rather than the query; without
            // trimming '#', the first key would read as "#state" and the check would fail.
            var query = HttpUtility.ParseQueryString(uri.Fragment.TrimStart('#'));
            // Case is ignored; a missing state gives null and fails the check.
            if (!string.Equals(_state.ToString(), query["state"], StringComparison.InvariantCultureIgnoreCase))
            {
                throw new SecurityException("Mismatching OAuth state parameter");
            }

            var token = new AuthenticationToken
            {
                AccessToken = query["access_token"],
                Expiration = int.Parse(query["expires_in"])
            };
            return Task.FromResult(token);
        }
    }
}
