/*
 * Shape that the add-in's JSON configuration text is deserialised into. Properties marked
 * [Required] are the ones ImanageConfigurationValidator reports when they are null, before
 * ImanageConfiguration copies the values and normalises them.
 */
using System.ComponentModel.DataAnnotations;
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;

namespace TalraLio.Client.AddIns.Attachments.iManage.Configuration
{
    sealed internal class DeserialisedImanageConfiguration : IImanageConfiguration
    {
        [Required]
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        [Required]
        public string Server { get; set; }
        /// <summary>
        /// These two properties are get-only here. ImanageConfiguration never reads them and works
        /// out its own values instead.
        /// </summary>
        public string BrowserProcessPath { get; }
        public string DialogResultPath { get; }
        [Required]
        public string CacheLocation { get; set; }
        [Required]
        public string ClientProcessPath { get; set; }
        public int? Timeout { get; set; }
        public string RedirectUri { get; set; }
        public string AuthServerWhitelist { get; set; }
        public string AuthNegotiateDelegateWhitelist { get; set; }
        public bool? EnableAttachNrl { get; set; }
    }
}
