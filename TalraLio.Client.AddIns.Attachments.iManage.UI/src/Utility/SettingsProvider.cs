/*
 * Parses a fixed, positional argument array into read-only settings and throws
 * SettingsArgumentException when fewer than eleven entries arrive or a required one is missing.
 * Indexes 0 to 10 hold, in order: server, client id, client secret, dialog result path, cache
 * location, client process path, timeout, select action, redirect URI and two whitelists.
 */
using System.Linq;
using TalraLio.Client.AddIns.Attachments.iManage.Common;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal class SettingsProvider : ISettingsProvider
    {
        public SettingsProvider(string[] args)
        {
            // Index 2 is never checked, and indexes 9 and 10 only for null. So the client secret
            // may be null or empty, and the whitelists may be empty.
            if (!args.Any() ||
                args.Count() < 11 ||
                string.IsNullOrEmpty(args[0]) ||
                string.IsNullOrEmpty(args[1]) ||
                string.IsNullOrEmpty(args[3]) ||
                string.IsNullOrEmpty(args[4]) ||
                string.IsNullOrEmpty(args[5]) ||
                string.IsNullOrEmpty(args[6]) ||
                string.IsNullOrEmpty(args[7]) ||
                string.IsNullOrEmpty(args[8]) ||
                args[9] == null ||
                args[10] == null)
            {
                throw new SettingsArgumentException();
            }

            Server = args[0].TrimEnd('/');
            ClientId = args[1];
            ClientSecret = args[2];
            DialogResultPath = args[3];
            CacheLocation = args[4];
            ClientProcessPath = args[5];

            int timeout;

            // Any non-integer, such as '30s', throws with the passed value quoted in the message.
            if (int.TryParse(args[6], out timeout))
            {
                Timeout = timeout;
            }
            else
            {
                throw new SettingsArgumentException("Timeout should be an integer value. Passed value is '" + args[6] + "'.");
            }

            // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name.
            // A numeric string is accepted even if it matches no member.
            SelectAction = (SelectAction)System.Enum.Parse(typeof(SelectAction), args[7]);
            RedirectUri = args[8];
            AuthServerWhitelist = args[9];
            AuthNegotiateDelegateWhitelist = args[10];
        }

        public string Server { get; }

        public string ClientId { get; }

        public string ClientSecret { get; }

        public string DialogResultPath { get; }

        public string CacheLocation { get; }

        public string ClientProcessPath { get; }

        public int Timeout { get; }

        public SelectAction SelectAction { get; }

        public string RedirectUri { get; }

        public string AuthServerWhitelist { get; }

        public string AuthNegotiateDelegateWhitelist { get; }
    }
}
