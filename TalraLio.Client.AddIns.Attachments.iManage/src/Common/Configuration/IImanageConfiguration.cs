/*
 * Settings the iManage add-in needs: server and client credentials, file paths for the picker
 * process and its result, the cache location, a timeout, a redirect URI, authentication whitelists
 * and the switch for NRL links.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration
{
    public interface IImanageConfiguration
    {
        string ClientId { get; }
        string ClientSecret { get; }
        string Server { get; }
        string BrowserProcessPath { get; }
        string DialogResultPath { get; }
        string CacheLocation { get; }
        string ClientProcessPath { get; }
        int? Timeout { get; }
        string RedirectUri { get; }
        string AuthServerWhitelist { get;  }
        string AuthNegotiateDelegateWhitelist { get; }
        bool? EnableAttachNrl { get; }
    }
}
