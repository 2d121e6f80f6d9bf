
/*
 * Checks that the server is reachable through VerifyOnline, which returns nothing.
 */
namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IServerConnectivityChecker
    {
        void VerifyOnline();
    }
}
