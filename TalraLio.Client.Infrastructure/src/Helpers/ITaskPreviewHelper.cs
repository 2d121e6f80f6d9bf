/*
 * An action helper that also decides, by folder type, whether the preview button shows.
 */
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;
using TalraLio.NetCommon;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ITaskPreviewHelper : IActionHelper
    {
        bool ShouldPreviewButtonBeVisible(TalraLioFolderType folderType);
    }
}
