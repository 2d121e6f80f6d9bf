/*
 * Translates between the server's task API model and the task module's client models with
 * AutoMapper, and also covers attachments, users, form templates, performance records and deadline
 * rules. The server-to-client task map turns UTC times into local time and builds user objects
 * from flat author and creator fields. It keeps only some auxiliary files as attachments and reads
 * a form instance id from the custom attributes. The reverse map turns times back into UTC and
 * writes the form instance id into the custom attributes. After the members are mapped, it appends
 * new attachments to the file list and flags deleted ones. The private helpers are called from
 * inside map expressions, so they run once for each object mapped.
 */
using AutoMapper;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Properties;
using TalraLio.NetCommon;
using static TalraLio.NetCommon.PelriRo;
using static TalraLio.NetCommon.Forms;
using Profiling = TalraLio.NetCommon.Forms.Profiling;
using TaskState = TalraLio.NetCommon.TaskState;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalraLio.Module.Tasks.Mappings
{
    using TaskMergeInfo = TalraLio.Services.Common.Model.TaskMergeInfo;

	/// <summary>
	/// Every map is registered in the constructor, so the injected format helper must exist before
	/// any map is built.
	/// </summary>
	internal class MapperProfile : Profile
	{
		/// <summary>
		/// Compared with the mapped TaskType in the server-to-client AfterMap to decide whether the
		/// Profiling fallback applies.
		/// </summary>
		private const int TaskTypeDictation = 1;
		/// <summary>
		/// Custom-attribute key read by TryGetFormInstanceId and written back by
		/// GetCustomAttributes, so the form instance id survives a full round trip.
		/// </summary>
		private const string FormInstanceIdAttribute = "BHFormInstanceId";
		/// <summary>
		/// This is the TaskFile.Type value for auxiliary files. It shares the value 1 with
		/// AuxFileTypeLink but is compared against a different field.
		/// </summary>
		private const int AuxiliaryFileType = 1;
		/// <summary>
		/// AuxiliaryFile.Type codes. GetAttachments accepts 0, 1, 5 and 6, and ConvertToFile writes
		/// one of those four back.
		/// </summary>
		private const int AuxFileTypeDocs = 0;
		private const int AuxFileTypeLink = 1;
		/// <summary>
		/// Used only to detect transcripts for HasTranscriptionIdx; GetAttachments never turns a
		/// transcript into an attachment.
		/// </summary>
		private const int AuxFileTypeTranscript = 3;
		private const int AuxFileTypeSheets = 5;
		private const int AuxFileTypeSlides = 6;

		/// <summary>
		/// Used only to compute TaskReference in the server-to-client task map.
		/// </summary>
		private readonly ITaskPropertiesFormatHelper _taskPropertiesFormatHelper;

		public MapperProfile(ITaskPropertiesFormatHelper taskPropertiesFormatHelper)
		{
			// A null helper fails here at construction rather than later, in the middle of a
			// mapping.
			_taskPropertiesFormatHelper = taskPropertiesFormatHelper ?? throw new ArgumentNullException(nameof(taskPropertiesFormatHelper));

			// Server times are UTC and the client works in local time. Completed is converted here
			// and converted back in the reverse map, so both directions must change together.
			CreateMap<Client.API.Model.Task, Models.Task>()
				.ForMember(
					d => d.Completed,
					o => o.MapFrom(s => s.Completed.HasValue ? s.Completed.Value.ToLocalTime() : (DateTime?)null))
				.ForMember(
					d => d.RequestedByUser,
					o => o.MapFrom(s => new Models.User { Id = s.Author.ToString(), DisplayName = s.AuthorName, DepartmentId = s.AuthorDepartmentId ?? Guid.Empty }))
				.ForMember(
					d => d.SubmittedByUser,
					o => o.MapFrom(s => s.SubmittedBy != null ? new Models.User { Id = s.SubmittedBy.ToString(), DisplayName = s.SubmittedByName } : null))
				.ForMember(
					d => d.CreatedByUser,
					o => o.MapFrom(s => MapCreatedByUser(s)))
				.ForMember(
					d => d.TaskReference,
					o => o.MapFrom(s => _taskPropertiesFormatHelper.GetTaskId(s)))
				.ForMember(
					d => d.FormInstanceId,
					o => o.MapFrom(s => TryGetFormInstanceId(s)))
				.ForMember(
					d => d.CustomAttributes,
					o => o.MapFrom(s => s.CustomAttributes ?? new Dictionary<string, string>()))
				.ForMember(
					d => d.GroupTaskId,
					o => o.MapFrom(s => s.GroupTaskId))
				.ForMember(
					d => d.GroupTaskIdentifier,
					o => o.MapFrom(s => s.GroupTaskIdentifier))
				.ForMember(
					d => d.Workflow,
					o => o.MapFrom(s => s.Workflow))
				.ForMember(
					d => d.Performance,
					o => o.Ignore())
				.ForMember(
					d => d.Attachments,
					o => o.MapFrom(s => GetAttachments(s.Files, s.Status != null ? s.Status.Id : Guid.Empty)))
				.ForMember(
					d => d.Status,
					o => o.MapFrom(s => s.Status.Id == PelriRo.DictationState.Archived
						? new Client.API.Model.Status { Id = s.Status.Id, IconPath = s.Status.IconPath, DisplayName = Resources.StateArchived }
						: s.Status))
				.ForMember(
					d => d.CompletedByName,
					o => o.MapFrom(s => s.Completed.HasValue && s.Status.Id != PelriRo.DictationState.Deleted ? s.LockedByName : null))
				.ForMember(
					d => d.HasTranscriptionIdx,
					o => o.MapFrom(s => s.Files.Any(f => f.AuxiliaryFile != null && f.AuxiliaryFile.Type == AuxFileTypeTranscript)))
				.ForMember(
					d => d.WorkflowSetByUser,
					o => o.MapFrom(s => s.WorkflowSetByUser))
				.AfterMap((s, d) =>
				{
					// Dictation tasks always leave this map with a form instance id.
					// Profiling.InstanceId is used only when the server attributes held none.
					if (d.TaskType == TaskTypeDictation)
					{
						// An id already parsed from the server attributes is kept as it is.
						if (!d.FormInstanceId.HasValue)
						{
							d.FormInstanceId = Profiling.InstanceId;
						}
					}
				});

			// Client-to-server task map. The four source members marked DoNotValidate have no
			// server counterpart and are excluded from source-member validation.
			CreateMap<Models.Task, Client.API.Model.Task>()
				.ForMember(
					d => d.Completed,
					o => o.MapFrom(s => s.Completed.HasValue ? s.Completed.Value.ToUniversalTime() : (DateTime?)null))
				.ForMember(
					d => d.CustomAttributes,
					o => o.MapFrom(s => GetCustomAttributes(s)))
				.ForMember(
					d => d.GroupTaskId,
					o => o.MapFrom(s => s.GroupTaskId))
				.ForSourceMember(
					s => s.FormInstanceId,
					o => o.DoNotValidate())
				.ForSourceMember(
					s => s.TaskReference,
					o => o.DoNotValidate())
				.ForSourceMember(
					s => s.TimeTracker,
					o => o.DoNotValidate())
				.ForSourceMember(
					s => s.CompletedByName,
					o => o.DoNotValidate())
				.AfterMap((s, d) =>
				{
					// This runs after the member mapping, so d.Files already holds what that
					// mapping produced. Both it and s.Attachments must be non-null here, or the
					// helper throws.
					MapAttachmentsToFiles(s.Attachments, d.Files);
				});

			// The split, merge and merge-target maps copy same-named members by convention, with
			// no custom rules.
			CreateMap<Models.TaskSplitInfo, TalraLio.Services.Common.Model.TaskSplitInfo>();

			CreateMap<MergedTaskTarget, TalraLio.Services.Common.Model.MergedTaskTarget>();

            CreateMap<Models.TaskMergeInfo, TaskMergeInfo>();

            // Performance times are copied as UTC without conversion. The offset is sent as a
            // whole number of minutes, e.g. an offset of +05:30 gives 330 and -03:30 gives -210.
            CreateMap<Models.Performance, TalraLio.Services.Common.Model.Performance>()
				.ForMember(
					d => d.Started,
					o => o.MapFrom(s => s.StartTimeUtc))
				.ForMember(
					d => d.Ended,
					o => o.MapFrom(s => s.StopTimeUtc))
				.ForMember(
					d => d.SourceTimezone,
					o => o.MapFrom(s => (int)s.SourceTimeZoneOffset.TotalMinutes))
				.ForMember(
					d => d.WorkDone,
					o => o.Ignore())
				.ForMember(
					d => d.State,
					o => o.Ignore())
				.ForMember(
					d => d.SessionId,
					o => o.Ignore());

			// Workflow and its steps map by convention, and the task map's Workflow member relies
			// on these maps.
			CreateMap<Client.API.Model.Workflow, Models.Workflow>();

			CreateMap<Client.API.Model.WorkflowStep, Models.WorkflowStep>();

			// Add-in descriptors copy same-named members only.
			CreateMap<IAttachmentsAddIn, Models.AttachmentAddIn>();

			// Only identity, name, path, extension and size come from the add-in host. The ignored
			// members keep their defaults, so Operation is the default AttachmentOperation until a
			// caller sets it.
			CreateMap<IFileAttachmentHost, Models.Attachment>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.FileGuid))
				.ForMember(
					d => d.Name,
					o => o.MapFrom(s => s.FileName))
				.ForMember(
					d => d.Path,
					o => o.MapFrom(s => s.FilePath))
				.ForMember(
					d => d.Extension,
					o => o.MapFrom(s => s.Extension))
				.ForMember(
					d => d.Size,
					o => o.MapFrom(s => s.FileSize))
				.ForMember(
					d => d.FileType,
					o => o.Ignore())
				.ForMember(
					d => d.OwnerId,
					o => o.Ignore())
				.ForMember(
					d => d.SourceId,
					o => o.Ignore())
				.ForMember(
					d => d.IsLink,
					o => o.Ignore())
				.ForMember(
					d => d.Operation,
					o => o.Ignore())
				.ForMember(
					d => d.IsReadonly,
					o => o.Ignore())
				.ForMember(
					d => d.Version,
					o => o.Ignore())
				.ForMember(
					d => d.Order,
					o => o.Ignore())
				.ForMember(
					d => d.AuxSubType,
					o => o.Ignore())
				.ForMember(
					d => d.CreatedAt,
					o => o.Ignore())
				.ForMember(
					d => d.ClientCreatedAt,
					o => o.Ignore())
				.ForMember(
					d => d.MessageId,
					o => o.Ignore());

			// Uses the same member rules as the file-host map, so attachments from either source
			// differ only in what their hosts report.
			CreateMap<ILinkedAttachmentView, Models.Attachment>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.FileGuid))
				.ForMember(
					d => d.Name,
					o => o.MapFrom(s => s.FileName))
				.ForMember(
					d => d.Path,
					o => o.MapFrom(s => s.FilePath))
				.ForMember(
					d => d.Extension,
					o => o.MapFrom(s => s.Extension))
				.ForMember(
					d => d.Size,
					o => o.MapFrom(s => s.FileSize))
				.ForMember(
					d => d.FileType,
					o => o.Ignore())
				.ForMember(
					d => d.OwnerId,
					o => o.Ignore())
				.ForMember(
					d => d.SourceId,
					o => o.Ignore())
				.ForMember(
					d => d.IsLink,
					o => o.Ignore())
				.ForMember(
					d => d.Operation,
					o => o.Ignore())
				.ForMember(
					d => d.IsReadonly,
					o => o.Ignore())
				.ForMember(
					d => d.Version,
					o => o.Ignore())
				.ForMember(
					d => d.Order,
					o => o.Ignore())
				.ForMember(
					d => d.AuxSubType,
					o => o.Ignore())
				.ForMember(
					d => d.CreatedAt,
					o => o.Ignore())
				.ForMember(
					d => d.ClientCreatedAt,
					o => o.Ignore())
				.ForMember(
					d => d.MessageId,
					o => o.Ignore());

			// Unlike the two host maps, Id and Size are read from same-named members rather than
			// FileGuid and FileSize.
			CreateMap<StreamAttachment, Models.Attachment>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.Id))
				.ForMember(
					d => d.Name,
					o => o.MapFrom(s => s.FileName))
				.ForMember(
					d => d.Path,
					o => o.MapFrom(s => s.FilePath))
				.ForMember(
					d => d.Extension,
					o => o.MapFrom(s => s.Extension))
				.ForMember(
					d => d.Size,
					o => o.MapFrom(s => s.Size))
				.ForMember(
					d => d.FileType,
					o => o.Ignore())
				.ForMember(
					d => d.OwnerId,
					o => o.Ignore())
				.ForMember(
					d => d.SourceId,
					o => o.Ignore())
				.ForMember(
					d => d.IsLink,
					o => o.Ignore())
				.ForMember(
					d => d.Operation,
					o => o.Ignore())
				.ForMember(
					d => d.IsReadonly,
					o => o.Ignore())
				.ForMember(
					d => d.Version,
					o => o.Ignore())
				.ForMember(
					d => d.Order,
					o => o.Ignore())
				.ForMember(
					d => d.AuxSubType,
					o => o.Ignore())
				.ForMember(
					d => d.CreatedAt,
					o => o.Ignore())
				.ForMember(
					d => d.ClientCreatedAt,
					o => o.Ignore())
				.ForMember(
					d => d.MessageId,
					o => o.Ignore());

			// Uses the same conversion as MapAttachmentsToFiles, so single-attachment maps and
			// task maps produce identical files.
			CreateMap<Models.Attachment, Client.API.Model.TaskFile>()
				.ConvertUsing((s, d) => ConvertToFile(s));

			// Comments without a UserDisplayName show their Title instead.
			CreateMap<Client.API.Model.TaskComment, Client.API.Model.TaskComment>()
				.ForMember(
					d => d.UserDisplayName,
					o => o.MapFrom(s => s.UserDisplayName ?? s.Title));

			// Client template to server template: Name and Attributes are renamed, and CreatedBy
			// is left at its default for the server to fill.
			CreateMap<Models.FormTemplate, Client.API.Model.FormTemplate>()
				.ForMember(
					d => d.FormTemplateName, o => o.MapFrom(s => s.Name))
				.ForMember(
					d => d.FormTemplateAttributes, o => o.MapFrom(s => s.Attributes))
				.ForMember(
					d => d.CreatedBy, o => o.Ignore());

			// Reverse of the previous map, with the same two renames.
			CreateMap<Client.API.Model.FormTemplate, Models.FormTemplate>()
				.ForMember(
					d => d.Name, o => o.MapFrom(s => s.FormTemplateName))
				.ForMember(
					d => d.Attributes, o => o.MapFrom(s => s.FormTemplateAttributes));

			// UserGuid becomes a string, so Id has the standard hyphenated GUID form that the task
			// map also uses for Author and CreatedBy.
			CreateMap<Client.API.Model.User, Models.User>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.UserGuid.ToString()))
				.ForMember(
					d => d.DisplayName,
					o => o.MapFrom(s => s.DisplayName))
				.ForMember(
					d => d.Department,
					o => o.MapFrom(s => s.DepartmentName))
				.ForMember(
					d => d.DepartmentId,
					o => o.MapFrom(s => s.DepartmentId))
				.ForMember(
					d => d.JobTitle,
					o => o.MapFrom(s => s.JobTitle))
				.ForMember(
					d => d.OfficeName,
					o => o.MapFrom(s => s.OfficeName))
				.ForMember(
					d => d.Emails,
					o => o.MapFrom(s => s.UserEmails))
				.ForMember(
					d => d.ContactInfo,
					o => o.MapFrom(s => s.ContactInfo));

			// Rule sets map by convention and rely on the state, action and reason maps below for
			// their nested members.
			CreateMap<Client.API.Model.Deadline.DeadlineRuleSet, Models.DeadlineRuleSet>();

			// Every member is listed explicitly, so a renamed member on either side breaks this
			// map instead of silently dropping a value.
			CreateMap<Client.API.Model.Deadline.DeadlineState, Models.DeadlineState>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.Id))
				.ForMember(
					d => d.Text,
					o => o.MapFrom(s => s.Text))
				.ForMember(
					d => d.Options,
					o => o.MapFrom(s => s.Options))
				.ForMember(
					d => d.Actions,
					o => o.MapFrom(s => s.Actions))
				.ForMember(
					d => d.ShortText,
					o => o.MapFrom(s => s.ShortText));

			// Nested states are flattened to their ids. A null InitialState or TargetState falls
			// to AutoMapper's null handling for MapFrom expressions.
			CreateMap<Client.API.Model.Deadline.DeadlineAction, Models.DeadlineAction>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.Id))
				.ForMember(
					d => d.InitialStateId,
					o => o.MapFrom(s => s.InitialState.Id))
				.ForMember(
					d => d.TargetStateId,
					o => o.MapFrom(s => s.TargetState.Id))
				.ForMember(
					d => d.Options,
					o => o.MapFrom(s => s.Options))
				.ForMember(
					d => d.Text,
					o => o.MapFrom(s => s.Text))
				.ForMember(
					d => d.Type,
					o => o.MapFrom(s => s.Type))
				.ForMember(
					d => d.Reasons,
					o => o.MapFrom(s => s.Reasons));

			// Reasons keep RequiresComment, which the client needs to decide whether a comment is
			// mandatory.
			CreateMap<Client.API.Model.Deadline.ChangeReason, Models.ChangeReason>()
				.ForMember(
					d => d.Id,
					o => o.MapFrom(s => s.Id))
				.ForMember(
					d => d.RequiresComment,
					o => o.MapFrom(s => s.RequiresComment))
				.ForMember(
					d => d.Text,
					o => o.MapFrom(s => s.Text));
		}

		/// <summary>
		/// Reads the form instance id from the server task's custom attributes for the
		/// FormInstanceId member.
		/// </summary>
		private Guid? TryGetFormInstanceId(Client.API.Model.Task task)
		{
			Guid? formInstanceId = null;
			if (task.CustomAttributes != null && task.CustomAttributes.TryGetValue(FormInstanceIdAttribute, out var formInstanceIdValue))
			{
				// An attribute that is present but not a GUID throws, which fails the mapping of
				// the whole task instead of leaving FormInstanceId empty. A missing attribute or a
				// null dictionary gives null.
				if (!Guid.TryParse(formInstanceIdValue, out var formInstanceIdGuid))
				{
					// The message includes the raw attribute value so the bad value can be seen in
					// logs.
					throw new InvalidOperationException($"Cannot convert form instance ID '{formInstanceIdValue}' to GUID.");
				}

				formInstanceId = formInstanceIdGuid;
			}
			return formInstanceId;
		}

		private IDictionary<string, string> GetCustomAttributes(Models.Task task)
		{
			// When the task already has a dictionary, that same instance is changed and returned.
			// The client model's CustomAttributes therefore gain the form instance id too.
			var customAttributes = task.CustomAttributes ?? new Dictionary<string, string>();
			// A null FormInstanceId leaves any existing attribute untouched, so a stale value is
			// sent as it stands.
			if (task.FormInstanceId.HasValue)
			{
				// The GUID is written in its default hyphenated form, which Guid.TryParse in
				// TryGetFormInstanceId reads back.
				var formInstanceId = task.FormInstanceId.Value.ToString();
				if (customAttributes.ContainsKey(FormInstanceIdAttribute))
				{
					customAttributes[FormInstanceIdAttribute] = formInstanceId;
				}
				else
				{
					// Only runs when the key is absent, so a new or empty dictionary gains exactly
					// one entry.
					customAttributes.Add(FormInstanceIdAttribute, formInstanceId);
				}
			}

			return customAttributes;
		}

		/// <summary>
		/// taskState is the task's status id, or Guid.Empty when the task has no status, in which
		/// case no attachment is read-only. files must not be null, because it is enumerated
		/// directly.
		/// </summary>
		private Models.Attachment[] GetAttachments(IEnumerable<Client.API.Model.TaskFile> files, Guid taskState)
		{
			// Only files with TaskFile.Type 1 whose auxiliary type is docs, link, sheets or slides
			// become attachments. Transcripts (3) and files without an AuxiliaryFile are left out
			// and appear only through HasTranscriptionIdx.
			return files
				.Where(x => x.Type == AuxiliaryFileType && (x.AuxiliaryFile?.Type == AuxFileTypeDocs || x.AuxiliaryFile?.Type == AuxFileTypeSlides || x.AuxiliaryFile?.Type == AuxFileTypeLink || x.AuxiliaryFile?.Type == AuxFileTypeSheets))
				.Select(x => new Models.Attachment
				{
					Id = x.Id,
					Name = x.AuxiliaryFile.Name,
					Path = x.FilePath,
					Extension = Path.GetExtension(x.AuxiliaryFile.Name),
					FileType = x.AuxiliaryFile.Type,
					SourceId = x.SourceId,
					OwnerId = x.OwnerId,
					IsLink = x.AuxiliaryFile.Type == AuxFileTypeLink,
					Version = x.Version,
					Operation = (AttachmentOperation)x.Action,
					IsReadonly = taskState == PelriRo.DictationState.Archived,
					Order = x.Order,
					MessageId = x.MessageId,
					AuxSubType = x.AuxiliaryFile.AuxSubType,
					CreatedAt = x.AuxiliaryFile.CreatedAt,
					ClientCreatedAt = x.AuxiliaryFile.ClientCreatedAt
				})
				.ToArray();
		}

		/// <summary>
		/// Builds CreatedByUser. task.Status must not be null, because its Id is read for the
		/// fallback check.
		/// </summary>
		private Models.User MapCreatedByUser(Client.API.Model.Task task)
		{
			var userName = task.CreatedByName;

			// Falls back to the author's name only for archived tasks that the author created. In
			// every other case a missing CreatedByName stays null.
			if (userName == null && task.Status.Id == TaskState.Archived && task.Author == task.CreatedBy)
			{
				userName = task.AuthorName;
			}

			return new Models.User
			{
				Id = task.CreatedBy.ToString(),
				DisplayName = userName,
				DepartmentId = task.AuthorDepartmentId ?? Guid.Empty
			};
		}

		/// <summary>
		/// Turns client-side attachment changes into server file entries. Attachments with any
		/// other operation add or change nothing.
		/// </summary>
		private void MapAttachmentsToFiles(IEnumerable<Models.Attachment> attachments, ICollection<Client.API.Model.TaskFile> files)
		{
			// Each added attachment becomes a new file that goes through ConvertToFile, the same
			// conversion the single-attachment map uses.
			foreach (var file in attachments.Where(x => x.Operation == AttachmentOperation.Add))
			{
				files.Add(ConvertToFile(file));
			}

			// Deleted attachments are not removed. The matching existing file is kept and flagged
			// so the server sees the delete.
			foreach (var attachment in attachments.Where(x => x.Operation == AttachmentOperation.Delete))
			{
				// The match is by Id. Only the first file with that id is flagged, and a delete
				// with no matching file is ignored.
				var file = files.FirstOrDefault(x => x.Id == attachment.Id);
				if (file != null)
				{
					file.Action = (short)AttachmentOperation.Delete;
				}
			}
		}

		/// <summary>
		/// Builds a server file entry from a client attachment, always with TaskFile.Type 1, the
		/// auxiliary-file type.
		/// </summary>
		private Client.API.Model.TaskFile ConvertToFile(Models.Attachment attachment)
		{
			// Description, Imported and Printed are always reset to empty or false, so values the
			// server held for them are not sent back.
			return new Client.API.Model.TaskFile
			{
				Id = attachment.Id,
				Type = AuxiliaryFileType,
				FilePath = attachment.Path,
				Version = attachment.Version,
				Action = (int)attachment.Operation,
				OwnerId = attachment.OwnerId,
				SourceId = attachment.SourceId,
				Order = attachment.Order,
				MessageId = attachment.MessageId,
				AuxiliaryFile = new Client.API.Model.AuxiliaryFile
				{
					Type = attachment.IsLink ? AuxFileTypeLink : attachment.FileType == AuxFileTypeSlides ? AuxFileTypeSlides : attachment.FileType == AuxFileTypeSheets ? AuxFileTypeSheets : AuxFileTypeDocs,
					Name = attachment.Name,
					Description = string.Empty,
					Imported = false,
					Printed = false,
					AuxSubType = attachment.AuxSubType,
					CreatedAt = attachment.CreatedAt,
					ClientCreatedAt = attachment.ClientCreatedAt
				}
			};
		}
	}
}
