/*
 * Checks whether a single task may be recalled and performs the recall. The user needs the recall
 * right. The task must be unlocked and not awaiting split, and it must have been created, authored
 * or submitted by the session user. The folder must be general or one of the split folders. Action
 * checks the lock and the ownership again, returning a specific code instead of calling the
 * service, and turns API exceptions into return codes.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class RecallHelper : IRecallHelper
    {
        private readonly ISession _session;
        private readonly IUserRightService _userRightService;
        private readonly ITaskService _taskService;

        public RecallHelper(ISession session)
        {
            _session = session;
            _userRightService = session.GetService<IUserRightService>();
            _taskService = session.GetService<ITaskService>();
        }

        public bool HasActionRight()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.RecallItem);
        }

        public bool VerifyTask(Client.API.Model.Task task)
        {
            // All three conditions must hold; for example, an unlocked task the user only
            // submitted passes unless its status is AwaitingSplit.
            return !task.LockedBy.HasValue && 
                   (task.CreatedBy.Equals(_session.UserId) || task.Author.Equals(_session.UserId) || task.SubmittedBy.Equals(_session.UserId))
                   && task.Status.Id != PelriRo.DictationState.AwaitingSplit;
        }

        public bool VerifyFolderAndTask(TalraLioFolderType folderType, Client.API.Model.Task task)
        {
            return VerifyTask(task) && VerifyFolder(folderType);
        }

        public bool VerifyFolder(TalraLioFolderType folderType)
        {
            switch (folderType)
            {
                case TalraLioFolderType.General:
                case TalraLioFolderType.GeneralSplit:
                case TalraLioFolderType.PersonalSplit:
                    return true;
                default:
                    return false;
            }
        }

        public ErrorCode? Action(Client.API.Model.Task task)
        {
            // Wraps the task in an array so both overloads share one path.
            return Action(new[] { task });
        }

        public ErrorCode? Action(IEnumerable<Client.API.Model.Task> tasks)
        {
            var list = tasks.ToList();
            // Zero tasks or several tasks throw ArgumentException; the enumerable is copied to a
            // list once before it is counted and indexed.
            if (list.Count != 1)
            {
                throw new ArgumentException("RecallHelper can only recall one task at a time.");
            }

            var task = list[0];

            // At action time the lock and the ownership are checked again, each with its own error
            // code; the AwaitingSplit status is not part of this check.
            if (task.LockedBy.HasValue)
            {
                return ErrorCode.RecallTaskLocked;
            }

            if (!task.CreatedBy.Equals(_session.UserId) && !task.Author.Equals(_session.UserId) && !task.SubmittedBy.Equals(_session.UserId))
            {
                return ErrorCode.RecallTaskOwnership;
            }

            try
            {
                _taskService.Recall(task);
            }
            catch (ApiException ex)
            {
                // API failures become return values; any other exception reaches the caller.
                return ex.ErrorCode;
            }

            return null;
        }
    }
}
