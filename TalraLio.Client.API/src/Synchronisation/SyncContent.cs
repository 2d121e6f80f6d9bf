/*
 * Turns validated sync payloads from the server into local data model objects. SyncDataConverter
 * first passes a payload or header to its validator, then maps each response section through a
 * matching static CreateFrom overload and collects the results in a SyncContent or returns a new
 * SyncHeader. PropertyValue and ServerTimestamps describe XML attribute layouts. The Priority
 * wrapper holds priority fields and turns them into the data model through its Model property and
 * implicit operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TalraLio.Api.Sync.Contracts.Sync;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Synchronisation.SignalR;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Synchronisation
{
    /// <summary>
    /// Integer attributes such as defaultvalue, deleted and isHighest carry flags as numbers rather
    /// than XML booleans.
    /// </summary>
    [XmlRoot(ElementName = "propertyvalue", Namespace = "", IsNullable = false)]
    [Serializable]
    public class PropertyValue
    {
        /// <summary>
        /// The ID is read from and written to the XML attribute named "value", not "id".
        /// </summary>
        [XmlAttribute("value")]
        public Guid Id { get; set; }

        [XmlAttribute("propertyguid")]
        public Guid PropertyGuid { get; set; }

        [XmlAttribute("description")]
        public Guid DescriptionGuid { get; set; }

        [XmlAttribute("sortorder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// XmlSerializer matches attribute names case-sensitively, so only "Colour" with a capital
        /// C binds to this property.
        /// </summary>
        [XmlAttribute("Colour")]
        public int Colour { get; set; }

        [XmlAttribute("iconguid")]
        public Guid IconGuid { get; set; }

        /// <summary>
        /// Like the other integer flags, this is copied as a number and not converted to bool in
        /// this class.
        /// </summary>
        [XmlAttribute("defaultvalue")]
        public int DefaultValue { get; set; }

        [XmlAttribute("deleted")]
        public int Deleted { get; set; }

        [XmlAttribute("isHighest")]
        public int IsHighest { get; set; }
        
        [XmlAttribute("escalateType")]
        public int EscalateType { get; set; }
        
        [XmlAttribute("defaultDueBy")]
        public int DefaultDueBy { get; set; }
    }

    /// <summary>
    /// A mutable holder whose bool flags are converted by the caller before it is built. Every
    /// conversion to the data model goes through Model, so a field missing from that initializer
    /// would be silently dropped.
    /// </summary>
    public class Priority : IModelWrapper
    {
        public Guid Id { get; set; }
        public Guid DescriptionId { get; set; }
        public int SortOrder { get; set; }
        public int Colour { get; set; }
        public Guid IconGuid { get; set; }
        public bool IsDefault { get; set; }
        public bool IsHighest { get; set; }
        public bool IsDefaultDueBy { get; set; }
        public bool Deleted { get; set; }
        public int EscalateType { get; set; }

		/// <summary>
		/// Builds a new data model on every read, so changes to one returned instance are not seen
		/// in the next.
		/// </summary>
		public IModel Model => new Data.Model.Priority
		{
			Id = Id,
			DescriptionId = DescriptionId,
			SortOrder = SortOrder,
			IconGuid = IconGuid,
			Colour = Colour,
			IsDefault = IsDefault,
			IsHighest = IsHighest,
			Deleted = Deleted,
			EscalateType = EscalateType,
			IsDefaultDueBy = IsDefaultDueBy
		};
			
		/// <summary>
		/// Lets the converter's CreateFrom build this wrapper and return it as Data.Model.Priority
		/// without an explicit cast.
		/// </summary>
		public static implicit operator Data.Model.Priority(Priority priority)
		{
			// The cast cannot fail because Model always returns a Data.Model.Priority. Each
			// conversion produces a separate instance.
			return (Data.Model.Priority)priority.Model;
		}
	}

    /// <summary>
    /// With no name given, each XmlAttribute uses the property name as the attribute name, so
    /// renaming a property changes the XML it reads.
    /// </summary>
    public class ServerTimestamps
    {
        [XmlAttribute]
        public string Timestamp
        {
            get;
            set;
        }
	    /// <summary>
	    /// Both refresh times are plain doubles here, not DateTime values, so any conversion to
	    /// dates happens outside this class.
	    /// </summary>
	    [XmlAttribute]
		public double LastFullRefresh
		{
			get;
			set;
		}

	    [XmlAttribute]
        public double LastResync
        {
            get;
            set;
        }
    }

	/// <summary>
	/// Holds no state between calls apart from its validator and logger. The static CreateFrom
	/// overloads are chosen by the compile-time type of each list element in GetContent.
	/// </summary>
	internal class SyncDataConverter : ISyncDataConverter
	{
		private readonly ISyncMessageValidator _validator;
		private readonly ILogger _logger;

		/// <summary>
		/// Both dependencies are required. A null logger makes the ?. call yield null, and that
		/// throws for the logger argument.
		/// </summary>
		public SyncDataConverter(ISyncMessageValidator validator, ILogger logger)
		{
			_validator = validator ?? throw new ArgumentNullException(nameof(validator));
			var contextLogger = logger?.ForContext(typeof(SyncDataConverter));
			_logger = contextLogger ?? throw new ArgumentNullException(nameof(logger));
		}

		/// <summary>
		/// userInfo is not checked here and is passed straight to the validator. The same
		/// SyncContent is filled section by section, but it is returned only after every section
		/// succeeds.
		/// </summary>
		public SyncContent GetContent(SyncData syncData, UserInfo userInfo)
		{
			if (syncData == null) throw new ArgumentNullException(nameof(syncData));

			var content = new SyncContent();
			try
			{
				// Validation runs before any conversion, so an invalid payload yields no content
				// at all.
				_validator.ValidateSyncData(syncData, userInfo);
				// Sections are converted in a fixed order. A null entry in any list throws from
				// its CreateFrom and aborts the whole conversion.
				syncData.Tasks.ForEach(x => content.Tasks.Add(CreateFrom(x)));
				syncData.Folders.ForEach(x => content.Folders.Add(CreateFrom(x)));
				syncData.LanguagesText.ForEach(x => content.LanguagesText.Add(CreateFrom(x)));
				syncData.FolderObjects.ForEach(x => content.FolderObjects.Add(CreateFrom(x)));
				// Product columns land in the Columns collection, which has a different name from
				// its source list.
				syncData.ProductColumns.ForEach(x => content.Columns.Add(CreateFrom(x)));
				syncData.UserRights.ForEach(x => content.UserRights.Add(CreateFrom(x)));
				syncData.Priorities.ForEach(x => content.Priorities.Add(CreateFrom(x)));
			}
			catch (Exception ex)
			{
				// A null section list or a validator failure also ends up here, so every
				// conversion error is logged once before it propagates.
				_logger.Error(ex);
				// Rethrows after logging so the original stack trace reaches the caller.
				throw;
			}
			

			return content;
		}

		/// <summary>
		/// The declared return type is the data model. The wrapper returned below is converted on
		/// return, and its bool flags are copied through unchanged.
		/// </summary>
		internal static Data.Model.Priority CreateFrom(PriorityResponse priorityResponse)
		{
			if (priorityResponse == null) throw new ArgumentNullException(nameof(priorityResponse));
			
			// This is the wrapper Priority in this namespace. It becomes Data.Model.Priority
			// through the wrapper's implicit operator.
			return new Priority
			{
				Id = priorityResponse.Id,
				DescriptionId = priorityResponse.DescriptionId,
				Colour = priorityResponse.Colour,
				IconGuid = priorityResponse.IconGuid,
				Deleted = priorityResponse.Deleted,
				SortOrder = priorityResponse.SortOrder,
				IsHighest = priorityResponse.IsHighest,
				IsDefault = priorityResponse.IsDefault,
				IsDefaultDueBy = priorityResponse.IsDefaultDueBy,
                EscalateType = priorityResponse.EscalateType
			};
		}

		/// <summary>
		/// Deleted becomes 1 or 0 here. FolderObject and LanguageText use -1 for deleted instead,
		/// so the conventions must not be mixed.
		/// </summary>
		internal static Data.Model.UserRight CreateFrom(UserRightsResponse userRightsResponse)
		{
			if (userRightsResponse == null) throw new ArgumentNullException(nameof(userRightsResponse));

			return new UserRight()
			{
				UserGuid = userRightsResponse.UserId,
				Deleted = userRightsResponse.Deleted ? 1 : 0,
				Right = userRightsResponse.RightId
			};
		}

		/// <summary>
		/// Several fields change names on the way: DefaultWidth becomes Width, ColumnOrder becomes
		/// Order, and the response Guid becomes the model Id.
		/// </summary>
		internal static Column CreateFrom(ProductColumnResponse columnResponse)
		{
			if (columnResponse == null) throw new ArgumentNullException(nameof(columnResponse));

			var model = new Data.Model.Column()
			{
				Id = columnResponse.Guid,
				FolderType = columnResponse.FolderType,
				DefaultColumn = columnResponse.DefaultColumn,
				Width = columnResponse.DefaultWidth,
				ColumnType = columnResponse.ColumnType,
				MinWidth = columnResponse.MinWidth,
				Visible = columnResponse.Visible,
				Order = columnResponse.ColumnOrder            
            };

            // A missing right is stored as Guid.Empty rather than null.
            model.Right = columnResponse.Right == null ? Guid.Empty : columnResponse.Right.Value;
            // A missing version bound becomes the type's default value.
            model.MinimumVersion = columnResponse.MinVersion.GetValueOrDefault();
			// A missing maximum version also becomes the default value, so a default value here
			// cannot be told apart from an explicit one.
			model.MaximumVersion = columnResponse.MaxVersion.GetValueOrDefault();
            model.ProductCode = columnResponse.ProductCode;
			// ColumnIdentifier takes the response's Id, which is separate from the model Id set
			// from the response Guid above.
			model.ColumnIdentifier = columnResponse.Id;
			model.SourceIdentifier = columnResponse.SourceId;
			model.Description = columnResponse.Description;
			model.Deleted = columnResponse.Deleted;

			return model;
		}

		internal static FolderObject CreateFrom(FolderObjectResponse folderObjectResponse)
		{
			if (folderObjectResponse == null) throw new ArgumentNullException(nameof(folderObjectResponse));

			// A deleted folder object is stored as -1 and a live one as 0. For example, Deleted =
			// true gives -1.
			return new FolderObject() { SourceId = folderObjectResponse.OutputFolder, ObjectId = folderObjectResponse.ObjectGuid, Deleted = folderObjectResponse.Deleted ? -1 : 0 };
		}

		/// <summary>
		/// Uses the same -1/0 deleted encoding as FolderObject.
		/// </summary>
		internal static LanguageText CreateFrom(LanguagesTextResponse languagesTextResponse)
		{
			if (languagesTextResponse == null) throw new ArgumentNullException(nameof(languagesTextResponse));

			return new LanguageText
			{
				Id = languagesTextResponse.Guid,
				Locale = languagesTextResponse.Locale,
				Text = languagesTextResponse.Text,
				Deleted = languagesTextResponse.Deleted ? -1 : 0
			};
		}

		/// <summary>
		/// Unlike the other converters, this copies Deleted through unchanged with no numeric
		/// encoding.
		/// </summary>
		internal static Data.Model.Folder CreateFrom(FolderResponse folderResponse)
		{
			if (folderResponse == null) throw new ArgumentNullException(nameof(folderResponse));

			return new Data.Model.Folder
			{
				Id = folderResponse.Guid,
				ParentId = folderResponse.Parent,
				Name = folderResponse.Name,
				Visible = folderResponse.Visible,
				OwnerId = folderResponse.Owner,
				Order = folderResponse.FolderOrder,
				IsUserFolder = folderResponse.UserFolder,
				Deleted = folderResponse.Deleted,
				Type = folderResponse.Type,
				CompanyId = folderResponse.CompanyGuid
			};
		}

		/// <summary>
		/// A null taskResponse matches neither type check and ends in the ArgumentException below,
		/// not an ArgumentNullException.
		/// </summary>
		internal static Data.Model.Task CreateFrom(ITaskResponse taskResponse)
		{
			
			   // A deleted task carries only its ID, so the local record is a tombstone with every
			   // other field left unset.
			   if (taskResponse is DeletedTaskResponse deleted)
			   {
				   return new Data.Model.Task {Id = deleted.TaskGuid, Deleted = true};
			   }

			   if (taskResponse is TaskResponse task)
			   {
				   // The empty-GUID handling runs in opposite directions: a null workflow or
				   // workflow step becomes Guid.Empty, while an empty CompanyGuid becomes null.
				   // WorkType is null when ProfilingDocumentType does not parse as a GUID.
				   // HasAttachment is true only when AttachedDocIcon parses and equals the
				   // well-known attachment icon GUID. The offsets are stored in minutes. For
				   // example, a creation date at +05:30 gives CreatedOffset 330 and keeps its
				   // local DateTime. SentOffset is null whenever there is no sent date.
				   return new Data.Model.Task
				   {
					   Id = task.TaskGuid,
					   Deleted = false,
					   Title = task.Title,
					   CustomAttributes = task.CustomAttributes?.Select(kvp =>
								  new Data.Model.TaskCustomAttribute {TaskId = task.TaskGuid, Name = kvp.Key, Value = kvp.Value})
							  .ToList(),
					   Author = task.Author,
					   AuthorName = task.AuthorName,
					   AuthorJobTitle = task.AuthorJobTitle,
					   AuthorDepartmentName = task.AuthorDepartmentName,
					   State = task.StateGuid,
					   Workflow = task.WorkflowGuid ?? Guid.Empty,
					   WorkflowStep = task.WorkflowStepGuid ?? Guid.Empty,
					   Priority = task.PriorityGuid,
					   LockedByName = task.LockUser,
					   LockedBy = task.LockUserGuid,
					   Completed = task.CompletionDate,
					   Length = task.LengthLong,
					   Position = task.PositionLong,
					   PriorityEscalate = task.PriorityEscalate,
					   RequiredBy = task.RequiredBy,
					   CompanyId = task.CompanyGuid == Guid.Empty ? (Guid?) null : task.CompanyGuid,
					   EscalateIndicator = task.EscalateIndicator,
					   Confidential = task.Confidential,
					   StartBy = task.StartBy,
					   WorkType =
						   Guid.TryParse(task.ProfilingDocumentType, out var workTypeGuid) ? workTypeGuid : (Guid?) null,
					   AutoGeneratedTitle = task.AutoGeneratedTitle,
					   UseForCorrections = task.UseForCorrections,
					   StepDescriptionId = task.StepDescriptionGuid,
					   TaskType = task.TaskType,
					   TranscriptionIconId = task.SpeechRecognitionIcon,
					   ProfilingSourceId = task.ProfilingSourceId,
					   StepTextId = task.WorkflowStepTextId,
					   Copied = task.TaskCopied,
					   Open = task.Open,
					   HasAttachment = Guid.TryParse(task.AttachedDocIcon, out var attached) && WellKnownGuids.TaskAttachmentIcon == attached,
					   CreatedBy = task.CreatedBy,
					   HasComments = task.HasComments != 0,
					   GroupTaskIdentifier = task.GroupTaskIdentifier?.ToString(),
					   AuxFileTimestamp = task.AuxFileTimestamp,
					   SubmittedBy = task.SubmittedBy,
					   SubmittedByName = task.SubmittedByName,
					   EffortEstimate = task.EffortEstimate,
					   ReferenceId = task.ReferenceId,
					   Created = task.ClientCreationDate.DateTime,
					   CreatedOffset = Convert.ToInt32(task.ClientCreationDate.Offset.TotalMinutes),
					   Sent = task.ClientSentDate?.DateTime,
					   SentOffset = task.ClientSentDate.HasValue ? Convert.ToInt32(task.ClientSentDate.Value.Offset.TotalMinutes) : (int?) null,
					   DeadlineStateTextId = task.DeadlineStateTextId,
					   ETag = task.ETag,
                       WorkflowSetByUser = task.WorkflowSetByUser,
				   };
			   }

			   // Any response other than TaskResponse or DeletedTaskResponse is rejected.
			   throw new ArgumentException("Invalid task response type");
		}

		/// <summary>
		/// Validation runs first, and any exception it throws stops the header from being built.
		/// LastResync is always SyncTime converted to UTC. For example, 10:00 at +02:00 is stored
		/// as 08:00. LastFullRefresh gets that same instant only when IsFullRefresh is set.
		/// </summary>
		public Data.Model.SyncHeader GetSyncHeader(ReSyncHeader header, UserInfo userInfo)
		{
			_validator.ValidateSyncHeader(header, userInfo);
			
			return new Data.Model.SyncHeader
			{
				UserId = header.UserGuid,
				Timestamp = header.MaxTimestamp,
				LastResync = header.SyncTime.UtcDateTime,
				LastFullRefresh = header.IsFullRefresh ? header.SyncTime.UtcDateTime : (DateTime?) null,
			};
		}
		/// <summary>
		/// This overload for the ordinary sync header never records a full refresh. LastFullRefresh
		/// is always null, and only LastResync is taken from SyncTime in UTC.
		/// </summary>
		public Data.Model.SyncHeader GetSyncHeader(TalraLio.Api.Sync.Contracts.Sync.SyncHeader header, UserInfo userInfo)
		{
			_validator.ValidateSyncHeader(header, userInfo);
			
			return new Data.Model.SyncHeader
			{
				UserId = header.UserGuid,
				Timestamp = header.MaxTimestamp,
				LastResync = header.SyncTime.UtcDateTime,
			    LastFullRefresh = null
			};
		}
	}
}
