/*
 * Per-user client settings; Culture and LastLoggedInUsername start as empty strings, while
 * StsAddress starts null.
 */
namespace TalraLio.Client.API.Model
{
    public class UserConfigSettings
    {
        public string Culture { get; set; } = string.Empty;
        public string StsAddress { get; set; }
        public string LastLoggedInUsername { get; set; } = string.Empty;
        public bool UseOpenIdConnect { get; set; }

	    public bool UseEmbeddedBrowser { get; set; }
    }
}
