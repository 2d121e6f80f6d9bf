/*
 * Defines the data contracts that services exchange over WCF. Each contract holds values and has
 * no logic beyond a few constructor defaults and one fixed override. DataContractSerializer writes
 * only members marked DataMember: class names come from each DataContract Name, while member names
 * come from the C# property names, so renaming a property changes the wire format. Contracts that
 * implement IExtensibleDataObject keep elements they do not declare in ExtensionData and write
 * them back out. Task nests Lock, OfficeRef, TaskFile, TaskComment and Performance; TaskSplitInfo
 * nests TaskInfo and Performance; TaskMergeInfo nests MergedTaskTarget.
 */
namespace TalraLio.Services.Common.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.IdentityModel.Selectors;
    using System.Runtime.Serialization;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Added is required but Removed is nullable, so a record can be sent with only its start time
    /// filled in. Timestamp travels as a byte array and is copied through as given.
    /// </summary>
    [DataContract(Name="HistoricUserDepartment")]
    public class HistoricUserDepartment : IExtensibleDataObject
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public Guid UserId { get; set; }
        [DataMember()]
        public Guid DepartmentId { get; set; }
        [DataMember()]
        public DateTimeOffset Added { get; set; }
        [DataMember()]
        public Nullable<DateTimeOffset> Removed { get; set; }
        [DataMember()]
        public byte[] Timestamp { get; set; }
        /// <summary>
        /// This is not a DataMember. The serializer fills and reads it through
        /// IExtensibleDataObject, so any elements a newer sender adds survive a read-and-resend
        /// instead of being dropped.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Unlike most contracts here, this one does not implement IExtensibleDataObject, so elements
    /// it does not declare are discarded when a payload is read.
    /// </summary>
    [DataContract(Name="IntegrationConfig")]
    public class IntegrationConfig
    {
        [DataMember()]
        public Guid CompanyId { get; set; }
        [DataMember()]
        public Guid IntegrationId { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public string Config { get; set; }
    }

    [DataContract(Name="LicensedFeature")]
    public class LicensedFeature : IExtensibleDataObject
    {
        [DataMember()]
        public int Id { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="LinkData")]
    public class LinkData : AuxFileData
    {
        /// <summary>
        /// Every LinkData reports this value as its auxiliary file type.
        /// </summary>
        private const int ReferenceAuxFileType = 1;

        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Path { get; set; }
        /// <summary>
        /// Type has only a getter, and it returns 1 for every LinkData instance, so nothing read
        /// from a payload can change what it reports. Because it overrides AuxFileData.Type, code
        /// holding an AuxFileData can tell link entries apart by this number.
        /// </summary>
        [DataMember()]
        public override int Type
        {
            get
            {
                return LinkData.ReferenceAuxFileType;
            }
        }
    }

    /// <summary>
    /// Extends Message with an optional TextId. It can stand in wherever a Message is expected
    /// because Message lists it as a known type.
    /// </summary>
    [DataContract(Name="LocalisedMessage")]
    public class LocalisedMessage : Message
    {
        [DataMember()]
        public Nullable<Guid> TextId { get; set; }
    }

    [DataContract(Name="Lock")]
    public class Lock
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public Nullable<Guid> UserId { get; set; }
        [DataMember()]
        public string UserName { get; set; }
        [DataMember()]
        public Nullable<Guid> DatabaseId { get; set; }
        [DataMember()]
        public int LockType { get; set; }
        [DataMember()]
        public Nullable<DateTime> LockDateTime { get; set; }
    }

    [DataContract(Name="Matter")]
    public class Matter
    {
        [DataMember()]
        public string Id { get; set; }
        [DataMember()]
        public string Value { get; set; }
    }

    [DataContract(Name="MergedTaskTarget")]
    public class MergedTaskTarget
    {
        [DataMember()]
        public Guid TaskId { get; set; }
        [DataMember()]
        public Guid TaskStateId { get; set; }
    }

    /// <summary>
    /// The KnownType attributes let a member typed as Message carry a CustomMessage or
    /// LocalisedMessage. The serializer tags the element with the derived contract name, and
    /// reading recreates the derived object. A new subclass needs its own KnownType entry here, or
    /// serializing an instance of it through a Message-typed member throws.
    /// </summary>
    [DataContract(Name="Message")]
    [KnownType(typeof(CustomMessage))]
    [KnownType(typeof(LocalisedMessage))]
    public class Message : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="Office")]
    public class Office : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// New Office objects start at Version 1. DataContractSerializer does not run this
        /// constructor when reading, so a deserialized Office takes Version from the payload, or 0
        /// when the element is missing.
        /// </summary>
        public Office()
        {
            this.Version = 1;
        }
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public Nullable<Guid> CompanyId { get; set; }
        [DataMember()]
        public string OfficeName { get; set; }
        [DataMember()]
        public string City { get; set; }
        [DataMember()]
        public string State { get; set; }
        [DataMember()]
        public string Country { get; set; }
        /// <summary>
        /// The private setter means only the constructor and the serializer can assign Version.
        /// Callers can read it but cannot bump it.
        /// </summary>
        [DataMember()]
        public int Version { get; private set; }
        /// <summary>
        /// Holds undeclared elements between read and write, as in the other IExtensibleDataObject
        /// contracts.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// A slim form of Office with only Id and OfficeName. Task uses it to name the author's office
    /// without sending the full Office.
    /// </summary>
    [DataContract(Name="OfficeRef")]
    public class OfficeRef : IExtensibleDataObject
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string OfficeName { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Both times are DateTime rather than DateTimeOffset, so any offset has to travel separately,
    /// for example in SourceTimezone.
    /// </summary>
    [DataContract(Name="Performance")]
    public class Performance
    {
        [DataMember()]
        public DateTime Started { get; set; }
        [DataMember()]
        public DateTime Ended { get; set; }
        [DataMember()]
        public int WorkDone { get; set; }
        [DataMember()]
        public Nullable<Guid> State { get; set; }
        [DataMember()]
        public Nullable<Guid> SessionId { get; set; }
        [DataMember()]
        public int SourceTimezone { get; set; }
    }

    [DataContract(Name="Permission")]
    public class Permission : IExtensibleDataObject
    {
        [DataMember()]
        public Guid DepartmentId { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="Priority")]
    public class Priority
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Name { get; set; }
        /// <summary>
        /// NameTextId is marked IgnoreDataMember, so it is never written. A receiver sees
        /// Guid.Empty unless it sets the value itself.
        /// </summary>
        [IgnoreDataMember()]
        public Guid NameTextId { get; set; }
        [DataMember()]
        public string Description { get; set; }
        /// <summary>
        /// Like NameTextId, DescriptionTextId stays in process and a receiver reads Guid.Empty.
        /// </summary>
        [IgnoreDataMember()]
        public Guid DescriptionTextId { get; set; }
        [DataMember()]
        public int TextColour { get; set; }
        [DataMember()]
        public bool IsDefault { get; set; }
        [DataMember()]
        public bool IsDefaultDeadline { get; set; }
        [DataMember()]
        public int Order { get; set; }
        [DataMember()]
        public int EscalateType { get; set; }
        /// <summary>
        /// EscalateTime is nullable, so a priority can be sent with no time set, while EscalateType
        /// is always present and defaults to 0.
        /// </summary>
        [DataMember()]
        public Nullable<DateTime> EscalateTime { get; set; }
    }

    [DataContract(Name="PriorityRef")]
    public class PriorityRef
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Name { get; set; }
        /// <summary>
        /// Type is nullable here, so an absent element reads as null rather than 0.
        /// </summary>
        [DataMember()]
        public Nullable<int> Type { get; set; }
        [DataMember()]
        public int Colour { get; set; }
    }

    [DataContract(Name="Profiling")]
    public class Profiling : IExtensibleDataObject
    {
        [DataMember()]
        public string ClientName { get; set; }
        [DataMember()]
        public string MatterName { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="ReportGraph")]
    public class ReportGraph
    {
        public ReportGraph()
        {
            // Views starts as an empty list, so code that builds a graph can add views without a
            // null check. The constructor is skipped on deserialization, so a payload without
            // Views leaves it null.
            this.Views = new List<GraphView>();
        }
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public string Name { get; set; }
        [DataMember()]
        public int GraphType { get; set; }
        [DataMember()]
        public List<GraphView> Views { get; set; }
    }

    [DataContract(Name="RightEvaluation")]
    public class RightEvaluation
    {
        [DataMember()]
        public Guid RightGuid { get; set; }
        [DataMember()]
        public bool HasRight { get; set; }
    }

    /// <summary>
    /// Paging values default to 0 when a sender leaves them out, because the properties are plain
    /// ints. Derived options such as TaskSearchOptions add their own members on top.
    /// </summary>
    [DataContract(Name="SearchOptions")]
    public class SearchOptions
    {
        [DataMember()]
        public int OptionMask { get; set; }
        [DataMember()]
        public int PageNumber { get; set; }
        [DataMember()]
        public int PageSize { get; set; }
        [DataMember()]
        public bool ExactMatch { get; set; }
    }

    [DataContract(Name="ServiceNotification")]
    public class ServiceNotification : IExtensibleDataObject
    {
        public ServiceNotification()
        {
            // A new notification gets an empty Emails list. A deserialized one keeps whatever the
            // payload held, which is null if the element was absent.
            this.Emails = new List<string>();
        }
        [DataMember()]
        public long Id { get; set; }
        [DataMember()]
        public Nullable<Guid> CompanyId { get; set; }
        [DataMember()]
        public TalraLio.Services.Shared.Model.ServiceNotificationType Type { get; set; }
        [DataMember()]
        public TalraLio.Services.Shared.Model.ServiceNotificationMode Mode { get; set; }
        /// <summary>
        /// Unlike Office and Task, Version has a public setter and no constructor default, so it
        /// starts at 0 unless assigned.
        /// </summary>
        [DataMember()]
        public int Version { get; set; }
        [DataMember()]
        public bool Deleted { get; set; }
        [DataMember()]
        public List<string> Emails { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="ServiceSettings")]
    public class ServiceSettings : IExtensibleDataObject
    {
        [DataMember()]
        public int MaxActive { get; set; }
        /// <summary>
        /// FailOverAfter is a non-nullable TimeSpan, so it is TimeSpan.Zero when unset, while
        /// PollingInterval can be null to mean no value was given.
        /// </summary>
        [DataMember()]
        public TimeSpan FailOverAfter { get; set; }
        [DataMember()]
        public Nullable<TimeSpan> PollingInterval { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="SiteDetails")]
    public class SiteDetails
    {
        /// <summary>
        /// SiteId is a raw byte array passed through as given. The contract adds no length or
        /// format rule.
        /// </summary>
        [DataMember()]
        public byte[] SiteId { get; set; }
        [DataMember()]
        public int SiteMode { get; set; }
        [DataMember()]
        public int EncryptionMode { get; set; }
        [DataMember()]
        public string InstrumentationKey { get; set; }
        [DataMember()]
        public int SiteType { get; set; }
        [DataMember()]
        public string HealthcareUiUrl { get; set; }
        [DataMember()]
        public string HealthcareApiUrl { get; set; }
    }

    [DataContract(Name="SyncDetail")]
    public class SyncDetail
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public byte[] Timestamp { get; set; }
        [DataMember()]
        public int ObjectType { get; set; }
        /// <summary>
        /// This ExtensionData property is not marked DataMember, and the class does not implement
        /// IExtensibleDataObject, so the serializer neither writes nor fills it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="Task")]
    public class Task : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// These are public fields rather than properties. DataMember on a field makes the
        /// serializer read and write it just like a property.
        /// </summary>
        [DataMember()]
        public Nullable<Guid> ProfilingSourceId;
        [DataMember()]
        public Nullable<Guid> StepErrorDescriptionId;
        /// <summary>
        /// A new Task starts at Version 1 with empty TaskFiles, Statistics and TaskComments.
        /// CustomAttributes and DeadlineInformations are not set here and stay null until assigned.
        /// None of these defaults apply to a deserialized Task.
        /// </summary>
        public Task()
        {
            this.Version = 1;
            // TaskFiles, Statistics and TaskComments are declared as IEnumerable but start as
            // empty lists, so enumerating them on a new Task yields nothing instead of throwing.
            this.TaskFiles = new System.Collections.Generic.List<TaskFile>();
            this.Statistics = new System.Collections.Generic.List<Performance>();
            this.TaskComments = new System.Collections.Generic.List<TaskComment>();
        }
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public Nullable<Guid> CompanyId { get; set; }
        [DataMember()]
        public int ReferenceId { get; set; }
        [DataMember()]
        public string Title { get; set; }
        [DataMember()]
        public Guid Author { get; set; }
        [DataMember()]
        public string AuthorName { get; set; }
        [DataMember()]
        public DateTime Created { get; set; }
        [DataMember()]
        public Guid CreatedBy { get; set; }
        [DataMember()]
        public Nullable<DateTime> Completed { get; set; }
        [DataMember()]
        public bool Open { get; set; }
        [DataMember()]
        public Guid State { get; set; }
        [DataMember()]
        public Guid Workflow { get; set; }
        [DataMember()]
        public Guid WorkflowStep { get; set; }
        [DataMember()]
        public bool Confidential { get; set; }
        [DataMember()]
        public Guid Priority { get; set; }
        [DataMember()]
        public Nullable<DateTime> PriorityEscalate { get; set; }
        [DataMember()]
        public int Length { get; set; }
        [DataMember()]
        public int Position { get; set; }
        [DataMember()]
        public Nullable<Guid> SubmittedBy { get; set; }
        [DataMember()]
        public Nullable<DateTime> RequiredBy { get; set; }
        [DataMember()]
        public int Source { get; set; }
        [DataMember()]
        public int SourceTimezone { get; set; }
        [DataMember()]
        public int TaskType { get; set; }
        [DataMember()]
        public int EscalateIndicator { get; set; }
        [DataMember()]
        public Guid WorkType { get; set; }
        [DataMember()]
        public Guid Location { get; set; }
        [DataMember()]
        public bool AutoGeneratedTitle { get; set; }
        [DataMember()]
        public bool AutoGeneratedEffortEstimate { get; set; }
        [DataMember()]
        public bool WorkflowSetByUser { get; set; }
        [DataMember()]
        public bool UseForCorrections { get; set; }
        [DataMember()]
        public bool Copied { get; set; }
        /// <summary>
        /// This is the full Lock contract, so a Task payload can carry who holds the lock and its
        /// type inline. Null means no lock object was sent.
        /// </summary>
        [DataMember()]
        public Lock Lock { get; set; }
        [DataMember()]
        public Nullable<int> EffortEstimate { get; set; }
        [DataMember()]
        public Nullable<DateTimeOffset> ClientSentDate { get; set; }
        [DataMember()]
        public DateTimeOffset ClientCreatedDate { get; set; }
        /// <summary>
        /// Version has a private setter, as in Office. After a read it holds the payload's value,
        /// or 0 when the element is missing.
        /// </summary>
        [DataMember()]
        public int Version { get; private set; }
        [DataMember()]
        public System.Collections.Generic.IEnumerable<TaskFile> TaskFiles { get; set; }
        [DataMember()]
        public System.Collections.Generic.IEnumerable<TaskComment> TaskComments { get; set; }
        [DataMember()]
        public System.Collections.Generic.IEnumerable<Performance> Statistics { get; set; }
        [DataMember()]
        public System.Collections.Generic.List<CustomAttribute> CustomAttributes { get; set; }
        [DataMember()]
        public System.Collections.Generic.List<TalraLio.Services.Common.Model.Deadline.DeadlineInformation> DeadlineInformations { get; set; }
        /// <summary>
        /// AuthorRef, AuthorDepartmentRef and AuthorOfficeRef are reference forms sent alongside
        /// the Author Guid, so a receiver can show names without another lookup.
        /// </summary>
        [DataMember()]
        public UserRef AuthorRef { get; set; }
        [DataMember()]
        public DepartmentRef AuthorDepartmentRef { get; set; }
        [DataMember()]
        public OfficeRef AuthorOfficeRef { get; set; }
        [DataMember()]
        public Nullable<Guid> VoiceProfileId { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name="TaskComment")]
    public class TaskComment : IModel, IExtensibleDataObject
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public Guid TaskId { get; set; }
        [DataMember()]
        public string UserDisplayName { get; set; }
        [DataMember()]
        public Nullable<Guid> UserId { get; set; }
        [DataMember()]
        public Nullable<DateTime> Date { get; set; }
        [DataMember()]
        public Nullable<DateTime> ModifiedDate { get; set; }
        [DataMember()]
        public string Title { get; set; }
        [DataMember()]
        public string Comment { get; set; }
        [DataMember()]
        public int Position { get; set; }
        [DataMember()]
        public int Action { get; set; }
        [DataMember()]
        public Nullable<Guid> CopyFromId { get; set; }
        [DataMember()]
        public Nullable<int> Type { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Unlike the other classes here, this type has no DataContract attribute. Its DataMember and
    /// IgnoreDataMember markings are the only serialization settings on its members.
    /// </summary>
    public class TaskCreationParams
    {
        [DataMember()]
        public DateTimeOffset CreationTime { get; set; }
        /// <summary>
        /// TaskType and Source are enum types from other assemblies, whereas Task stores the same
        /// concepts as plain ints.
        /// </summary>
        [DataMember()]
        public TalraLio.NetCommon.TaskType TaskType { get; set; }
        [DataMember()]
        public TalraLio.Core.DictationSource Source { get; set; }
        [DataMember()]
        public string Title { get; set; }
        [DataMember()]
        public Guid Author { get; set; }
        [DataMember()]
        public Nullable<Guid> SubmittedBy { get; set; }
        [DataMember()]
        public Nullable<Guid> WorkType { get; set; }
        [DataMember()]
        public Nullable<Guid> FormInstanceId { get; set; }
        [DataMember()]
        public bool AutoGeneratedTitle { get; set; }
        [DataMember()]
        public bool AutoGeneratedEffortEstimate { get; set; }
        [DataMember()]
        public bool WorkflowSetByUser { get; set; }
        [DataMember()]
        public Nullable<Guid> Workflow { get; set; }
        [DataMember()]
        public Nullable<Guid> WorkflowStep { get; set; }
        [DataMember()]
        public Nullable<Guid> Priority { get; set; }
        [DataMember()]
        public Nullable<DateTimeOffset> RequiredBy { get; set; }
        [DataMember()]
        public Guid Location { get; set; }
        [DataMember()]
        public System.Collections.Generic.IEnumerable<TaskComment> Comments { get; set; }
        /// <summary>
        /// These settings mark CustomAttributes as optional, leave it out of the output when it is
        /// null, and place it after members that have no Order.
        /// </summary>
        [DataMember(Name="CustomAttributes", Order=1, IsRequired=false, EmitDefaultValue=false)]
        public System.Collections.Generic.IEnumerable<CustomAttribute> CustomAttributes { get; set; }
        /// <summary>
        /// Id is excluded from serialization, so a sender cannot supply it. It stays null on
        /// arrival until the receiving code assigns one.
        /// </summary>
        [IgnoreDataMember()]
        public Nullable<Guid> Id { get; set; }
    }

    [DataContract(Name="TaskFile")]
    public class TaskFile
    {
        [DataMember()]
        public Guid TaskId { get; set; }
        [DataMember()]
        public Guid FileId { get; set; }
        /// <summary>
        /// File nests the full file contract, while FileId also carries its identifier on its own.
        /// </summary>
        [DataMember()]
        public TalraLio.Services.Common.Model.Files.File File { get; set; }
        [DataMember()]
        public int Order { get; set; }
    }

    [DataContract(Name="TaskInfo")]
    public class TaskInfo
    {
        [DataMember()]
        public string Title { get; set; }
        [DataMember()]
        public Guid WorkflowId { get; set; }
        [DataMember()]
        public Guid PriorityId { get; set; }
        [DataMember()]
        public Nullable<DateTime> RequiredBy { get; set; }
        [DataMember()]
        public string Instructions { get; set; }
        /// <summary>
        /// AttachmentIds is an array, so a missing element reads as null rather than an empty
        /// array.
        /// </summary>
        [DataMember()]
        public Guid[] AttachmentIds { get; set; }
        [DataMember()]
        public Nullable<int> StartingPosition { get; set; }
        [DataMember()]
        public Nullable<int> Length { get; set; }
        [DataMember()]
        public bool WorkflowSetByUser { get; set; }
    }

    [DataContract(Name="TaskMergeInfo")]
    public class TaskMergeInfo
    {
        [DataMember()]
        public Guid[] AttachmentIds { get; set; }
        /// <summary>
        /// Each MergedTaskTarget pairs a task with the state Guid sent for it. The array is null
        /// when the payload omits it.
        /// </summary>
        [DataMember()]
        public MergedTaskTarget[] TargetTasks { get; set; }
        [DataMember()]
        public bool SkipMerge { get; set; }
    }

    /// <summary>
    /// Inherits the paging fields of SearchOptions. The serializer writes base-class members before
    /// these derived ones.
    /// </summary>
    [DataContract(Name="TaskSearchOptions")]
    public class TaskSearchOptions : SearchOptions
    {
        [DataMember()]
        public Nullable<Guid> StepTypeId { get; set; }
        [DataMember()]
        public Nullable<Guid> StateId { get; set; }
        [DataMember()]
        public ExternalReference ExternalReference { get; set; }
        [DataMember()]
        public bool LockedByMe { get; set; }
    }

    /// <summary>
    /// One split request carries several TaskInfo entries sharing a single ClientTime, Source,
    /// Performance record and TaskType.
    /// </summary>
    [DataContract(Name="TaskSplitInfo")]
    public class TaskSplitInfo
    {
        [DataMember()]
        public DateTimeOffset ClientTime { get; set; }
        [DataMember()]
        public TalraLio.Core.DictationSource Source { get; set; }
        [DataMember()]
        public bool GroupTask { get; set; }
        [DataMember()]
        public TaskInfo[] TaskInfos { get; set; }
        [DataMember()]
        public Performance Performance { get; set; }
        [DataMember()]
        public int TaskType { get; set; }
    }

    [DataContract(Name="TaskState")]
    public class TaskState
    {
        [DataMember()]
        public Guid Id { get; set; }
        [DataMember()]
        public int Locale { get; set; }
        [DataMember()]
        public string Name { get; set; }
        /// <summary>
        /// Order is a short, so values above 32767 cannot be stored.
        /// </summary>
        [DataMember()]
        public short Order { get; set; }
    }
}
