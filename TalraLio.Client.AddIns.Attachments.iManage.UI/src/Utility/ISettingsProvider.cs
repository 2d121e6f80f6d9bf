/*
 * Read-only configuration. Server, client id, secret and redirect URI are used when LoginStrategy
 * redeems its code. Also covers paths, the cache location, a timeout, the select action and the
 * authentication whitelists.
 */
using TalraLio.Client.AddIns.Attachments.iManage.Common;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    internal interface ISettingsProvider
    {
        string Server { get; }

        string ClientId { get; }

        string ClientSecret { get; }

        string DialogResultPath { get; }

        string CacheLocation { get; }

        string ClientProcessPath { get; }
        
        int Timeout { get; }

        SelectAction SelectAction { get; }

        string RedirectUri { get; }
        
        string AuthServerWhitelist { get; }

        string AuthNegotiateDelegateWhitelist { get; }

    }
}
