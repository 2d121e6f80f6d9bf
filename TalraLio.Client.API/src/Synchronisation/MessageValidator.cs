/*
 * Checks incoming synchronisation messages against the identity from the last logon. Configure
 * must run first: a successful logon response stores the user and company ids, a failed one clears
 * them. ValidateHeader rejects headers missing a user id, timestamp or last resync date, or whose
 * user id differs from the stored one, logging each rejection before rethrowing it.
 * ValidateContent filters tasks, folders and user rights in place instead of rejecting the
 * message.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Comms.Session.Responses;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Synchronisation
{
    internal class MessageValidator : IMessageValidator
    {
        private Guid? _userId;
        private Guid? _companyId;
        private readonly ILogger _logger;

        public MessageValidator(ILogger logger)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            _logger = logger;
        }

        public void Configure(LogonResponse response)
        {
            if (response == null) throw new ArgumentNullException(nameof(response));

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
            if (header is null) throw new ArgumentNullException(nameof(header));
            if (string.IsNullOrEmpty(message)) throw new ArgumentException(nameof(message));

            try
            {
                if (header.UserId == null)
                {
                    throw new MessageValidationException("The header cannot contain a null user id");
                }

                if (header.Timestamp == null)
                {
                    throw new MessageValidationException("The header cannot contain a null timestamp");
                }

                if (header.LastResync == null)
                {
                    throw new MessageValidationException("The header cannot contain a null last resync date");
                }

                // With no successful logon stored, every header fails here, since _userId is null.
                if (_userId == null || header.UserId != _userId)
                {
                    throw new MessageValidationException("The user id does not match the expected value");
                }
            }
            catch (MessageValidationException ex)
            {
                _logger.Debug(ex, "Message validation failed");
                throw;
            }
        }

        public void ValidateContent(MessageContent content, string message)
        {
            if (content is null) throw new ArgumentNullException(nameof(content));
            if (string.IsNullOrEmpty(message)) throw new ArgumentException(nameof(message));

            // RemoveAll mutates the lists on the passed content, so the caller sees only the
            // entries that passed.
            content.Tasks.RemoveAll(t => !TaskIsValid(t));
            content.Folders.RemoveAll(f => !FolderIsValid(f));
            content.UserRights.RemoveAll(u => !UserRightIsValid(u));
        }

        private bool FolderIsValid(Data.Model.Folder folder)
        {
            // Deleted folders and folders with no company pass whatever the stored company; e.g. a
            // folder for another company is removed unless it is deleted.
            if (folder.Deleted || folder.CompanyId == null || folder.CompanyId == _companyId)
            {
                return true;
            }

            _logger.Debug("Folder '{FolderId}' is invalid and has been removed from the message content", folder.Id);
            return false;
        }

        private bool TaskIsValid(Data.Model.Task task)
        {
            // Unlike folders, a task with a null CompanyId passes only when the stored company id
            // is also null, as after a failed logon.
            if (task.Deleted || task.CompanyId == _companyId)
            {
                return true;
            }

            _logger.Debug("Task '{TaskId}' is invalid and has been removed from the message content", task.Id);
            return false;
        }

        private bool UserRightIsValid(UserRight userRight)
        {
            // Deleted is read through the model type, while ownership compares UserGuid with the
            // stored user id.
            var userRightModel = (Data.Model.UserRight)userRight;

            if (userRightModel.Deleted || userRight.UserGuid == _userId)
            {
                return true;
            }

            _logger.Debug("UserRight '{RightId}' is invalid and has been removed from the message content", userRight.Right);
            return false;
        }
    }
}
