/*
 * Builds a browser from the configuration, so ImanageAddIn can take a substitute browser through
 * its second constructor.
 */
using TalraLio.Client.AddIns.Attachments.iManage.Common.Configuration;

namespace TalraLio.Client.AddIns.Attachments.iManage.iManage
{
    public interface IiManageBrowserFactory
    {
        IiManageBrowser CreateBrowser(IImanageConfiguration configuration);
    }
}
