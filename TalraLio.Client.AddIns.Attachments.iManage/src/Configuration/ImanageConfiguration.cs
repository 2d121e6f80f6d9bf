/*
 * Builds the read-only configuration the browser uses from a validated deserialised one. Most
 * values are copied unchanged, the server and cache strings are normalised, and the browser and
 * dialog-result paths are worked out here rather than taken from the input.
 */
using System.IO;
using System.Reflection;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;

namespace TalraLio.Client.AddIns.Attachments.iManage.Configuration
{
    sealed internal class ImanageConfiguration : IImanageConfiguration
    {
        private const string ImanageProcessName = "TalraLio.Client.AddIns.Attachments.iManage.UI.exe";
        
        /// <summary>
        /// Server and CacheLocation must be non-null, because string methods are called on both.
        /// The validator checks this in Initialise before this constructor runs.
        /// </summary>
        public ImanageConfiguration(IImanageConfiguration configuration)
        {
            ClientId = configuration.ClientId;
            ClientSecret = configuration.ClientSecret;
            Server = configuration.Server.StartsWith("https://") ? configuration.Server : "https://" + configuration.Server;
            BrowserProcessPath = GenerateBrowserExecutablePath();
            DialogResultPath = Path.GetTempPath() + "\\dialog-result.bin";
            // TrimEnd removes every trailing backslash, so C:\Cache\\ becomes C:\Cache.
            CacheLocation = configuration.CacheLocation.EndsWith("\\")
                ? configuration.CacheLocation.TrimEnd('\\')
                : configuration.CacheLocation;
            ClientProcessPath = configuration.ClientProcessPath;
            Timeout = configuration.Timeout;
            RedirectUri = configuration.RedirectUri;
            AuthServerWhitelist = configuration.AuthServerWhitelist;
            AuthNegotiateDelegateWhitelist = configuration.AuthNegotiateDelegateWhitelist;
            EnableAttachNrl = configuration.EnableAttachNrl;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
        public string Server { get; }
        public string BrowserProcessPath { get; }
        public string DialogResultPath { get; }
        public string CacheLocation { get; }
        public string ClientProcessPath { get; }
        public int? Timeout { get; }
        public string RedirectUri { get; }
        public string AuthServerWhitelist { get; }
        public string AuthNegotiateDelegateWhitelist { get; }
        public bool? EnableAttachNrl { get; }
        
        private string GenerateBrowserExecutablePath()
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase.Substring(8).Replace('/', '\\')), ImanageProcessName);
        }
    }
}
