/*
 * Checks sync messages against the logged-in user. Header checks throw MessageValidationException
 * when the user guid differs, and log the failure at debug level first. Data validation removes
 * tasks, folders and user rights belonging to another company or user from the lists in place.
 */
using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Logging;
using TalraLio.Api.Sync.Contracts.Sync;

namespace TalraLio.Client.API.Synchronisation.SignalR
{
    internal class SyncMessageValidator : ISyncMessageValidator
    {
        private readonly ILogger _logger;

        /// <summary>
        /// A logger is required because each failed check is logged.
        /// </summary>
        public SyncMessageValidator(ILogger logger) { _logger = logger ?? throw new ArgumentNullException(nameof(logger)); }

        public void ValidateSyncData(SyncData syncData, UserInfo userInfo)
        {
            if (syncData == null)
            {
                throw new ArgumentNullException(nameof(syncData));
            }

            // The lists are filtered in place, so the caller's SyncData only keeps entries that
            // pass. Each removed entry is logged on its own.
            syncData.Tasks.RemoveAll(t => !TaskIsValid(t, userInfo));
            syncData.Folders.RemoveAll(f => !FolderIsValid(f, userInfo));
            syncData.UserRights.RemoveAll(u => !UserRightIsValid(u, userInfo));
        }

        public void ValidateSyncHeader(SyncHeader syncHeader, UserInfo userInfo)
        {
            if (syncHeader == null)
            {
                throw new ArgumentNullException(nameof(syncHeader));
            }

            // The catch only adds a debug log. The bare throw then passes the same exception on to
            // the caller.
            try
            {
                if (syncHeader.UserGuid != userInfo.UserId)
                {
                    throw new MessageValidationException("The user id does not match the expected value");
                }
            }
            catch(MessageValidationException ex)
            {
                _logger.Debug(ex, "Message validation failed");
                throw;
            }
        }

        /// <summary>
        /// This overload does the same user guid check for resync headers.
        /// </summary>
        public void ValidateSyncHeader(ReSyncHeader reSyncHeader, UserInfo userInfo)
        {
            if (reSyncHeader == null)
            {
                throw new ArgumentNullException(nameof(reSyncHeader));
            }

            try
            {
                if (reSyncHeader.UserGuid != userInfo.UserId)
                {
                    throw new MessageValidationException("The user id does not match the expected value");
                }
            }
            catch(MessageValidationException ex)
            {
                _logger.Debug(ex, "Message validation failed");
                throw;
            }
        }

        private bool FolderIsValid(FolderResponse folder, UserInfo userInfo)
        {
            // folder will be valid if it has been deleted, or has no company restriction set
            // otherwise the folders company must match the users company
            if (folder.Deleted || folder.CompanyGuid == null || folder.CompanyGuid == userInfo.CompanyId)
            {
                return true;
            }

            _logger.Debug("Folder '{FolderId}' is invalid and has been removed from the message content", folder.Guid);
            return false;
        }

        private bool TaskIsValid(ITaskResponse task, UserInfo userInfo)
        {
            // A deleted task is kept whatever its company.
            var validDeletedTask     = task is DeletedTaskResponse;
            // A live task is kept when it has no company restriction, or its company guid matches the user's company.
            var validCompanyTask = task is TaskResponse t && (t.CompanyGuid == Guid.Empty || t.CompanyGuid == userInfo.CompanyId);

            if (validDeletedTask || validCompanyTask)
            {
                return true;
            }

            // This is null when the task is neither kind of response, and the log then shows a
            // null id.
            var currentTask = task as TaskResponse;
            _logger.Debug("Task '{TaskId}' is invalid and has been removed from the message content", currentTask?.TaskGuid);
            return false;
        }

        private bool UserRightIsValid(UserRightsResponse userRight, UserInfo userInfo)
        {
            // userRight will be valid if it has been deleted, or was push for the current logged in user
            if (userRight.Deleted || userRight.UserId == userInfo.UserId)
            {
                return true;
            }

            // The right's id is logged, not the user it was pushed for.
            _logger.Debug("UserRight '{RightId}' is invalid and has been removed from the message content", userRight.RightId);
            return false;
        }
    }
}
