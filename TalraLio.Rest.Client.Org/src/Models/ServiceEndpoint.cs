/*
 * Describes an endpoint URL plus string key/value settings; the settings dictionary starts empty
 * rather than null, so callers can add entries directly.
 */
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Org.Models
{
    public class ServiceEndpoint
    {
        public string Url { get; set; }
        public Dictionary<string, string> Settings { get; set; } = new Dictionary<string, string>();
    }
}
