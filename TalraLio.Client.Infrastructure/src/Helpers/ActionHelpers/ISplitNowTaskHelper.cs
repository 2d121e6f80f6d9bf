/*
 * An action helper that also decides, by folder type, whether its action is shown.
 */
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.NetCommon;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public interface ISplitNowTaskHelper : IActionHelper
    {
        bool IsActionVisible(TalraLioFolderType folderType);
    }
}
