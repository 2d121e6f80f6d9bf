/*
 * Deletes a task permanently from the recycle bin, and says whether the current user may do so.
 * The user needs the FileDelete right, and the task must be unlocked and created or authored by
 * the session's user. Action returns null on success and an ApiException's code on failure.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using System;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class DeleteHelper : IDeleteHelper
    {
        private readonly ISession _session;
        private readonly IUserRightService _userRightService;

        private readonly ITaskService _taskService;
        
        /// <summary>
        /// The session is not null-checked. A null session throws a NullReferenceException at the
        /// first GetService call.
        /// </summary>
        public DeleteHelper(ISession session)
        {
            _session = session;

            _userRightService = session.GetService<IUserRightService>();
            _taskService = session.GetService<ITaskService>();
        }

        public bool HasActionRight()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.FileDelete);
        }

        public bool VerifyTask(Task task)
        {
            // A locked task is never deletable, even by its creator or author.
            return !task.LockedBy.HasValue && (task.CreatedBy.Equals(_session.UserId) || task.Author.Equals(_session.UserId));
        }

        public bool VerifyFolderAndTask(TalraLioFolderType folderType, Task task)
        {
            return VerifyFolder(folderType) && VerifyTask(task);
        }

        public bool VerifyFolder(TalraLioFolderType folderType)
        {
            // Deletion is offered only inside the recycle bin. Every other folder fails.
            return folderType == TalraLioFolderType.RecycleBin;
        }

        public ErrorCode? Action(Task task)
        {
            try
            {
                // Delete's result goes straight to Commit inside the same try, so an ApiException
                // from either call returns its code.
                _taskService.Commit(_taskService.Delete(task.Id));             
            }
            catch(ApiException ex)
            {
                return ex.ErrorCode;
            }
            // Null means success here, unlike CancelSplitTaskHelper, where null means the service
            // returned false.
            return null;
        }


    }
}
