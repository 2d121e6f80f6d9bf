using TalraLio.Client.API.Comms.Session;
using TalraLio.NetCommon;

namespace TalraLio.Client.Shell
{
    public static class SessionInfoExtensions
    {
        /// <summary>
        /// True when the signed-in user holds the Clinician role (ShellViewModel then switches to healthcare mode).
        /// No user yet: false.
        /// </summary>
        public static bool IsUserClinician(this ISessionInfo sessionInfo)
        {
            var userInfo = sessionInfo?.UserInfo;
            return userInfo != null && (userInfo.UserRole & UserRole.Clinician) == UserRole.Clinician;
        }
    }
}
