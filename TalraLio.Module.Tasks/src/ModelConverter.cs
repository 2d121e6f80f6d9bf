/*
 * Converts between the client API models and this module's models, mostly by handing each call to
 * the injected AutoMapper mapper, whose configuration decides the field mapping. Two groups of
 * conversions do extra work after mapping. Turning a module task into an API task copies
 * performance timing into the time tracker. Building an attachment from a file, link or stream
 * stamps its source, owner, link flag and client creation time. The mapper is required, while the
 * date-time wrapper is used only by the attachment conversions.
 */
using AutoMapper;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Helpers;
using System;

namespace TalraLio.Module.Tasks
{
    class ModelConverter : IModelConverter
    {
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IMapper _typeMapper;

        public ModelConverter(IDateTimeWrapper dateTimeWrapper, IMapper mapper)
        {
            this._dateTimeWrapper = dateTimeWrapper;
            // A null mapper fails at construction, not at the first Convert call.
            this._typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Models.Task Convert(Client.API.Model.Task task)
        {
            return _typeMapper.Map<Client.API.Model.Task, Models.Task>(task);
        }

        public Client.API.Model.Task Convert(Models.Task task)
        {
            var apiTask = _typeMapper.Map<Models.Task, Client.API.Model.Task>(task);

            // Update time tracker timezone for api call
            if (task.Performance != null && apiTask.TimeTracker != null)
            {
                // A Guid.Empty performance state falls back to the state on the module task's own
                // TimeTracker, read from task rather than apiTask. In that case task.TimeTracker
                // must be non-null.
                apiTask.TimeTracker.StateId = task.Performance.StateId == Guid.Empty ?
                    task.TimeTracker.StateId : task.Performance.StateId;
                // Start and stop are converted from UTC to the running machine's local time, while
                // SourceTimezone carries the performance's own offset.
                apiTask.TimeTracker.Started = task.Performance.StartTimeUtc.ToLocalTime();
                apiTask.TimeTracker.Stopped = task.Performance.StopTimeUtc.ToLocalTime();
                // TotalEffort takes the dictation play duration, not the gap between Started and
                // Stopped.
                apiTask.TimeTracker.TotalEffort = task.Performance.DictationPlayDuration;
                apiTask.TimeTracker.SourceTimezone = task.Performance.SourceTimeZoneOffset;
            }

            return apiTask;
        }

        public Models.Workflow Convert(Client.API.Model.Workflow workflow)
        {
            return _typeMapper.Map<Client.API.Model.Workflow, Models.Workflow>(workflow);
        }

        public AttachmentAddIn Convert(IAttachmentsAddIn attachmentAddIn)
        {
            return _typeMapper.Map<IAttachmentsAddIn, AttachmentAddIn>(attachmentAddIn);
        }

        public Attachment Convert(IFileAttachmentHost fileAttachment, Guid sourceId, Guid ownerId)
        {
            // These four assignments run after mapping, so they override whatever the mapper set
            // for the same properties.
            var attachment = _typeMapper.Map<IFileAttachmentHost, Attachment>(fileAttachment);
            attachment.SourceId = sourceId;
            attachment.OwnerId = ownerId;
            // The three attachment conversions differ only in source type and this flag, which is
            // true only for linked attachments.
            attachment.IsLink = false;
            attachment.ClientCreatedAt = _dateTimeWrapper.UtcNow;

            return attachment;
        }

        public Attachment Convert(ILinkedAttachmentView linkAttachment, Guid sourceId, Guid ownerId)
        {
            var attachment = _typeMapper.Map<ILinkedAttachmentView, Attachment>(linkAttachment);
            attachment.SourceId = sourceId;
            attachment.OwnerId = ownerId;
            attachment.IsLink = true;
            attachment.ClientCreatedAt = _dateTimeWrapper.UtcNow;

            return attachment;
        }

        public Attachment Convert(StreamAttachment attachmentStream, Guid sourceId, Guid ownerId)
        {
            var attachment = _typeMapper.Map<StreamAttachment, Attachment>(attachmentStream);
            attachment.SourceId = sourceId;
            attachment.OwnerId = ownerId;
            attachment.IsLink = false;
            attachment.ClientCreatedAt = _dateTimeWrapper.UtcNow;

            return attachment;
        }

        public TaskFile Convert(Attachment attachment)
        {
            return _typeMapper.Map<Attachment, TaskFile>(attachment);
        }

        public Client.API.Model.FormTemplate Convert(Models.FormTemplate formTemplate)
        {
            return _typeMapper.Map<Models.FormTemplate, Client.API.Model.FormTemplate>(formTemplate);
        }

        public Models.FormTemplate Convert(Client.API.Model.FormTemplate formTemplate)
        {
            return _typeMapper.Map<Client.API.Model.FormTemplate, Models.FormTemplate>(formTemplate);
        }

        public Models.User Convert(Client.API.Model.User user)
        {
            return _typeMapper.Map<Client.API.Model.User, Models.User>(user);
        }

        /// <summary>
        /// The deadline rule set with its states and their actions, for the page's deadline field.
        /// </summary>
        public Models.DeadlineRuleSet Convert(Client.API.Model.Deadline.DeadlineRuleSet ruleSet)
        {
            return _typeMapper.Map<Client.API.Model.Deadline.DeadlineRuleSet, Models.DeadlineRuleSet>(ruleSet);
        }
    }
}
