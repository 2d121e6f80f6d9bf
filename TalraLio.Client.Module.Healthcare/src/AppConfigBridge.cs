/*
 * Holds settings and tokens that ScriptedMessageHandler serializes once, in its constructor, for
 * script callers as JSON, so later edits to an instance are not seen there.
 */
namespace Talralio.Client.Module.Healthcare
{
    public class AppConfigBridge
    {
        public string IdentityServerUrl { get; set; }
        public string HealthcareApiUrl { get; set; }
        public string HealthcareUiUrl { get; set; }
        public string  SelectedAudioDeviceName { get; set; }
        public bool  IsAmbientDefault { get; set; }
        public bool  IsAmbientEnabled { get; set; }
        public string AccessToken  { get; set; }
        public string IdToken  { get; set; }
        public string RefreshToken { get; set; }
    }
}
