/*
 * Checks whether a task action is allowed, by user right, task, folder type or both, and performs
 * it, returning a nullable ErrorCode.
 */
namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    using TalraLio.Client.API.Model;
    using TalraLio.Core;
    using TalraLio.NetCommon;

    public interface IActionHelper
    {
        bool HasActionRight();

        bool VerifyTask(Task task);

        bool VerifyFolderAndTask(TalraLioFolderType folderType, Task task);

        bool VerifyFolder(TalraLioFolderType folderType);

        ErrorCode? Action(Task task);

    }
}
