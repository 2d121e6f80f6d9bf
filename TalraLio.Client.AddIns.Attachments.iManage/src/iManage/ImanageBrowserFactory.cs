/*
 * Returns a new ImanageBrowser on each call. ImanageAddIn calls it once for each successful
 * Initialise and keeps the result.
 */
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;
using TalraLio.Client.AddIns.Attachments.iManage.iManage.WebHost;

namespace TalraLio.Client.AddIns.Attachments.iManage.iManage
{
    public class ImanageBrowserFactory : IiManageBrowserFactory
    {
        public IiManageBrowser CreateBrowser(IImanageConfiguration configuration)
        {
            return new ImanageBrowser(configuration);
        }
    }
}
