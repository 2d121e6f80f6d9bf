/*
 * Decides whether a locked task may be unlocked, and unlocks it by id through the session's task
 * service. The user needs the file-unlock right. The task must be locked and not awaiting split.
 * Personal, split-task and archived folders are excluded.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class UnlockHelper : IUnlockHelper
    {
        private readonly IUserRightService _userRightService;
        private readonly ITaskService _taskService;

        public UnlockHelper(ISession session)
        {
            _userRightService = session.GetService<IUserRightService>();
            _taskService = session.GetService<ITaskService>();
        }

        public bool HasActionRight()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.FileUnlock);
        }

        public bool VerifyTask(Client.API.Model.Task task)
        {
            // Status?.Id lets a task with no status fall through to the plain lock check.
            if (task.Status?.Id == TaskState.AwaitingSplit && task.LockedBy.HasValue)
            {
                return false;
            }

            // Any other locked task qualifies; an unlocked task never does.
            return task.LockedBy.HasValue;
        }

        public bool VerifyFolderAndTask(TalraLioFolderType folderType, Client.API.Model.Task task)
        {
            return VerifyTask(task) && VerifyFolder(folderType);
        }

        public bool VerifyFolder(TalraLioFolderType folderType)
        {
            switch (folderType)
            {
                case TalraLioFolderType.Personal:
                case TalraLioFolderType.SplitTask:
                    return false;
                default:
                    // Every remaining folder is allowed except Archived.
                    return folderType != TalraLioFolderType.Archived;
            }
        }

        public ErrorCode? Action(Client.API.Model.Task task)
        {
            // Only the id is sent; null means success, and service exceptions reach the caller.
            _taskService.Unlock(task.Id);
            return null;
        }
    }
}
