/*
 * Shows the document picker for one SelectAction and returns what was chosen.
 */
using TalraLio.Client.AddIns.Attachments.iManage.Common;

namespace TalraLio.Client.AddIns.Attachments.iManage.iManage
{
    public interface IiManageBrowser
    {
        ImanageDialogResultInfo SelectFiles(SelectAction action);
    }
}
