/*
 * Creates browsers by URL; each Create call returns a new SystemBrowser bound to that URL.
 */
namespace TalraLio.Client.Oidc
{
    public interface ISystemBrowserFactory
    {
        ISystemBrowser Create(string url);
    }

    public class SystemBrowserFactory : ISystemBrowserFactory
    {
        public ISystemBrowser Create(string url)
        {
            return new SystemBrowser(url);
        }
    }
}
