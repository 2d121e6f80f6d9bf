/*
 * Checks synchronisation messages against the identity of the logged-on user. Configure records
 * the user and company from a logon response, and later calls compare against them. ValidateHeader
 * throws MessageValidationException when a required value is missing or the user differs.
 * ValidateContent silently drops tasks, folders and user rights that belong to another company or
 * user. Until a successful logon is configured both ids are null, so the user check is skipped and
 * the content checks compare against null.
 */
using System;
using TalraLio.Client.API.Comms.Session.Responses;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Logging.Extensions;
using TalraLio.NetCommon;


namespace TalraLio.Client.API.Synchronisation
{
    internal class XmlMessageValidator : IMessageValidator
    {
        /// <summary>
        /// Null before configuration and after a failed logon.
        /// </summary>
        private Guid? _userId;
        private Guid? _companyId;

        private readonly ILogger _logger;

        public XmlMessageValidator(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _logger = logger;
        }

        public void Configure(LogonResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            if (response.Successful)
            {
                _userId = response.UserId;
                _companyId = response.CompanyId;
            }
            else
            {
                _userId = null;
                _companyId = null;
            }
        }

        public void ValidateHeader(MessageHeader header, string message)
        {
            if (header == null)
            {
                throw new ArgumentNullException(nameof(header));
            }
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException(nameof(message));
            }

            try
            {
                if (!header.UserId.HasValue)
                {
                    throw new MessageValidationException("The header cannot contain a null user id");
                }

                if (!header.Timestamp.HasValue)
                {
                    throw new MessageValidationException("The header cannot contain a null timestamp");
                }

                if (!header.LastResync.HasValue)
                {
                    throw new MessageValidationException("The header cannot contain a null last resync date");
                }

                // Skipped when no user id is configured, so any user is accepted in that case.
                if (_userId.HasValue && (header.UserId != _userId))
                {
                    throw new MessageValidationException("The user id does not match the expected value");
                }
            }
            catch (MessageValidationException ex)
            {
                // Only validation failures are logged here, at debug level, before being rethrown
                // to the parser.
                _logger.Debug(ex, "Message validation failed");
                throw;
            }
        }

        public void ValidateContent(MessageContent content, string message)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException(nameof(message));
            }

            // Items are removed in place from the lists of the content passed in. Deleted items
            // always pass, so only live items are checked.
            content.Tasks.RemoveAll(t => !TaskIsValid(t));
            content.Folders.RemoveAll(f => !FolderIsValid(f));
            content.UserRights.RemoveAll(u => !UserRightIsValid(u));
        }

        private bool FolderIsValid(TalraLio.Client.API.Data.Model.Folder folder)
        {
            // A folder with no company is kept. A live folder that names a company is kept only
            // when that company equals the configured one, so with no company configured every
            // live folder naming a company is removed.
            if (folder.Deleted == false && folder.CompanyId != null && folder.CompanyId != _companyId)
            {
                _logger.Debug("Folder '{FolderId}' is invalid and has been removed from the message content", folder.Id);
                return false;
            }

            return true;
        }

        private bool TaskIsValid(TalraLio.Client.API.Data.Model.Task task)
        {
            // Unlike folders, a task without a company is not exempt. A live task with no company
            // is removed when a company is configured, and kept only when none is.
            if (task.Deleted == false && task.CompanyId != _companyId)
            {
                _logger.Debug("Task '{TaskId}' is invalid and has been removed from the message content", task.Id);
                return false;
            }

            return true;
        }

        private bool UserRightIsValid(UserRight userRight)
        {
            // The cast gives the data-model form, whose Deleted flag is read, while the user id
            // comes from the wrapper. A live right is kept only when its user matches the
            // configured user, so with no user configured every live right naming a user is
            // removed.
            var model = (TalraLio.Client.API.Data.Model.UserRight)userRight;
            if (model.Deleted == false && userRight.UserGuid != _userId)
            {
                _logger.Debug("UserRight '{RightId}' is invalid and has been removed from the message content", userRight.Right);
                return false;
            }

            return true;
        }
    }
}
