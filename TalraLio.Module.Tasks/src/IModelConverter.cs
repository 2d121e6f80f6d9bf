/*
 * Declares mappings between API model types and the module's models through Convert overloads
 * chosen by argument type. Tasks and form templates map both ways, while workflows, users and
 * deadline rule sets map only from the API side. Attachments are built from file hosts, linked
 * views or streams, each with a source id and an owner id, and map out to API task files. An
 * attachments add-in maps to an AttachmentAddIn.
 */
using System;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Module.Tasks.Interfaces;
using TalraLio.Module.Tasks.Models;
using ApiTaskFile = TalraLio.Client.API.Model.TaskFile;
using ApiTask = TalraLio.Client.API.Model.Task;
using ApiWorkflow = TalraLio.Client.API.Model.Workflow;
using ApiFormTemplate = TalraLio.Client.API.Model.FormTemplate;
using ApiUser = TalraLio.Client.API.Model.User;
using TalraLio.Client.Infrastructure;

namespace TalraLio.Module.Tasks
{
    internal interface IModelConverter
    {
        Models.Task Convert(ApiTask task);

        ApiTask Convert(Models.Task task);

        Workflow Convert(ApiWorkflow workflow);

        AttachmentAddIn Convert(IAttachmentsAddIn attachmentAddIn);

        Attachment Convert(IFileAttachmentHost attachment, Guid sourceId, Guid ownerId);

        Attachment Convert(ILinkedAttachmentView attachment, Guid sourceId, Guid ownerId);

        Attachment Convert(Helpers.StreamAttachment attachmentStream, Guid sourceId, Guid ownerId);

        ApiTaskFile Convert(Attachment attachment);

        FormTemplate Convert(ApiFormTemplate formTemplate);

        ApiFormTemplate Convert(FormTemplate formTemplate);

        User Convert(ApiUser user);

        DeadlineRuleSet Convert(TalraLio.Client.API.Model.Deadline.DeadlineRuleSet ruleSet);
    }
}
