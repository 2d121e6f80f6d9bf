namespace TalraLio.Core
{
    /// <summary>
    /// Event numbers written with service log entries. The numbers are those of
    /// TalraLio.Security.Identity.Constants.EventsIDs (580-582).
    /// </summary>
    public enum BHServiceEvent
    {
        Security_OidcSettingsUpdateStarted = 580,
        Security_OidcSettingsUpdateComplete = 581,
        Security_OidcSettingsUpdateFailed = 582
    }
}
