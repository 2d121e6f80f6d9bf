/*
 * Decides whether the current user may cancel a task, and then cancels it through the session's
 * task service. A task qualifies only when it failed with the merge-failure code and the user
 * created or authored it. The folder must also be archived or personal. Action does not repeat
 * these checks, so callers run the Verify methods first.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Model;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class CancelHelper : ICancelHelper
    {
        private readonly ITaskService _taskService;
        private readonly ISession _session;

        public CancelHelper(ISession session)
        {
            _session = session;
            _taskService = session.GetService<ITaskService>();
        }

        /// <summary>
        /// Cancelling needs no separate user right; the gate is VerifyTask together with
        /// VerifyFolder.
        /// </summary>
        public bool HasActionRight()
        {
            return true;
        }

        public bool VerifyTask(Client.API.Model.Task task)
        {
            if (task.Failed && task.FailureReason == ErrorCode.TaskFailedToMerge)
            {
                // A match on either the creator or the author with the session user is enough.
                return task.CreatedBy.Equals(_session.UserId) || task.Author.Equals(_session.UserId);
            }

            return false;
        }

        public bool VerifyFolderAndTask(TalraLioFolderType folderType, Client.API.Model.Task task)
        {
            return VerifyTask(task) && VerifyFolder(folderType);
        }

        public bool VerifyFolder(TalraLioFolderType folderType)
        {
            return folderType == TalraLioFolderType.Archived || folderType == TalraLioFolderType.Personal;
        }

        public ErrorCode? Action(Client.API.Model.Task task)
        {
            // Null means success; any exception from the service reaches the caller unchanged.
            _taskService.Cancel(task);
            return null;
        }
    }
}
