/*
 * Speech recognition licence states; Unknown is 0, the default, and the others name the licence or
 * the limit that was hit.
 */
namespace TalraLio.Core
{
    public enum SpeechRecognitionLicenceState
    {
        Unknown = 0,
        Licenced = 1,
        NotLicenced = 2,
        LicenceExpired = 3,
        AuthorNotLicenced = 4,
        ServerLimitExceeded = 5,
        UserLimitExceeded = 6,
    }
}
