/*
 * Carries the client's version numbers and application id as a plain mutable object. The
 * parameterless constructor leaves every value at its default for the public setters to fill.
 */
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// The client's version, sent with StartSync. Keys: 0 Major, 1 Minor, 2 Patch, 3 ApplicationId.
    /// </summary>
    [MessagePackFormatter(typeof(ClientVersionFormatter))]
    public class ClientVersion
    {
        public ClientVersion()
        {
        }

        public ClientVersion(int major, int minor, int patch, string applicationId)
        {
            Major = major;
            Minor = minor;
            Patch = patch;
            ApplicationId = applicationId;
        }

        public int Major { get; set; }
        public int Minor { get; set; }
        public int Patch { get; set; }
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gives only the three numbers: 2, 5 and 13 print as 2.5.13. ApplicationId is left out.
        /// </summary>
        public override string ToString() => $"{Major}.{Minor}.{Patch}";
    }
}
