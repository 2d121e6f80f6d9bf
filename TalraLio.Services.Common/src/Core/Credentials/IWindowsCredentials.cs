/*
 * Windows credentials that add a domain to the user name.
 */
namespace TalraLio.Core.Credentials
{
    public interface IWindowsCredentials : ICredentials
    {
        string Domain
        {
            get;
        }
    }
}
