using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using TalraLio.Client.API.Model.Attributes;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Represents a Task that is already displayed in the tasks folder
    /// </summary>
    [Serializable]
    [Table("Tasks")]
    public class Task : BaseModel, IModel<Guid>, ICommittable
    {
        /// <inheritdoc />
        public Task()
        {
            // Files is created here, while the other navigation collections use property
            // initialisers, because AudioFile calls FirstOrDefault on it. That call throws
            // ArgumentNullException on a null source, so Files must never be null while AudioFile
            // is read, including after a caller or loader assigns a new value. An empty Files
            // collection makes AudioFile return null, as does one holding no SourceFile entry.
            // DeadlineEntries is neither created here nor given an initialiser, so it stays null
            // until it is populated or assigned.
            Files = new Collection<TaskFile>();
        }

        #region Properties

        /// <summary>
        /// The unique identifier of the task
        /// </summary>
        [Key, Column(@"Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The unique reference id for the task
        /// </summary>
        [Column(@"ReferenceId")]
        public int ReferenceId { get; set; }

        /// <summary>
        /// The guid of the task that this 'child' task is a 'group' of or null if it's not a group
        /// </summary>
        [Column(@"GroupTaskId")]
        public Guid? GroupTaskId { get; set; }

        /// <summary>
        /// Unique identifier for the generated group
        /// </summary>
        [Column(@"SplitTaskId")]
        public Guid? SplitTaskId { get; set; }

        /// <summary>
        /// The title given to the task e.g. file name
        /// </summary>
        [Column(@"Title"), StringLength(512)]
        public string Title { get; set; }

        /// <summary>
        /// The user id of the task author i.e. the person that created it
        /// </summary>
        [Column(@"Author")]
        public Guid Author { get; set; }

        /// <summary>
        /// The user name of the person that created the task
        /// </summary>
        [Column(@"AuthorName"), StringLength(50)]
        public string AuthorName { get; set; }

        /// <summary>
        /// The job title of the author when the task was created
        /// </summary>
        [Column(@"AuthorJobTitle"), StringLength(256)]
        public string AuthorJobTitle { get; set; }

        /// <summary>
        /// The primary department of the person when the task was created
        /// </summary>
        [Column(@"AuthorDepartmentName"), StringLength(50)]
        public string AuthorDepartmentName { get; set; }

        /// <summary>
        /// The primary department guid of the person when the task was created
        /// </summary>
        [Column(@"AuthorDepartmentId")]
        public Guid? AuthorDepartmentId { get; set; }
        /// <summary>
        /// The organisation guid of the person when the task was created
        /// </summary>
        [Column(@"CompanyId")]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// The date/time when the task was created
        /// </summary>
        [Column(@"Created")]
        public DateTime Created { get; set; }

        /// <summary>
        /// The date/time offset when the task was created
        /// </summary>
        [Column(@"CreatedOffset")]
        public int CreatedOffset { get; set; }

        /// <summary>
        /// The date/time when the task was marked as completed or null if the task is not completed yet
        /// </summary>
        [Column(@"Completed")]
        public DateTime? Completed { get; set; }

        /// <summary>
        /// The date/time when the task was marked as sent or null if the task is not sent yet
        /// </summary>
        [Column(@"Sent")]
        public DateTime? Sent { get; set; }

        /// <summary>
        /// The date/time offset when the task was marked as sent or null if the task is not sent yet
        /// </summary>
        [Column(@"SentOffset")]
        public int? SentOffset { get; set; }

        /// <summary>
        /// The state id of the task. Used as a foreign key for linking to a file resource for the icon to display
        /// </summary>
        [Column(@"State")]
        public Guid State { get; set; }

        /// <summary>
        /// The workflow id of which the task belongs to. Used for foreign key to link state names
        /// </summary>
        [Column(@"Workflow")]
        public Guid Workflow { get; set; }

        /// <summary>
        /// The workflow name joined on the unique workflow identifier
        /// </summary>
        [ForeignKey("Workflow")]
        public virtual LanguageText WorkflowName { get; set; }

        /// <summary>
        /// The step id of which the task is currently located. Used for foreign key to link step names
        /// </summary>
        [Column(@"WorkflowStep")]
        public Guid WorkflowStep { get; set; }

        /// <summary>
        /// The work type that the job relates to. Used in the profiling panel
        /// </summary>
        [Column(@"WorkType")]
        public Guid? WorkType { get; set; }

        /// <summary>
        /// The name of the work type joined on the 'worktype'
        /// </summary>
        [ForeignKey("WorkType")]
        public virtual LanguageText WorkTypeName { get; set; }

        /// <summary>
        /// The Id of the priority of the job. This can be null if the task has not got a priority set
        /// </summary>
        [Column(@"Priority")]
        public Guid? Priority { get; set; }

        /// <summary>
        /// The icon of the transcription file
        /// This is only used when displaying the icon column on opening the job.
        /// </summary>
        [Column(@"TranscriptionIconId")]
        public Guid? TranscriptionIconId { get; set; }

        /// <summary>
        /// The time and date to escalate the workflowStep to the highest priority available
        /// </summary>
        [Column(@"PriorityEscalate")]
        public DateTime? PriorityEscalate { get; set; }

        /// <summary>
        /// Represents the length of the task. For an RTF job this is the full character length or for an audio file this is in milliseconds.
        /// </summary>
        [Column(@"Length")]
        public int Length { get; set; }

        /// <summary>
        /// Only used when in the audio manager to represent the position within the audio file when starting
        /// </summary>
        [Column(@"Position")]
        public int Position { get; set; }

        /// <summary>
        /// When a task is opened for editing this contains the identifier for the user id who has locked it
        /// </summary>
        [Column(@"LockedBy")]
        public Guid? LockedBy { get; set; }

        /// <summary>
        /// When a task is opened for editing this column stores the users name who has locked the task for editing
        /// </summary>
        [Column(@"LockedByName"), StringLength(50)]
        public string LockedByName { get; set; }

        /// <summary>
        /// The identifier of the user that submitted the job after transcription
        /// </summary>
        [Column(@"SubmittedBy")]
        public Guid? SubmittedBy { get; set; }

        /// <summary>
        /// The username of the user that submitted the job
        /// </summary>
        [Column(@"SubmittedByName"), StringLength(50)]
        public string SubmittedByName { get; set; }

        /// <summary>
        /// The date and time that the task is required by. This date is used to approximate the priority column. The required by date works backwards from the deadline of the workflow
        /// </summary>
        [Column(@"RequiredBy")]
        public DateTime? RequiredBy { get; set; }

        /// <summary>
        /// The source of the task i.e. WEB or DESKTOP or API
        /// </summary>
        [Column(@"Source")]
        public int Source { get; set; }

        /// <summary>
        /// The tasktype of this task i.e. indicates if this task is audio/text/document etc. This is used to specify the
        /// row height
        /// </summary>
        [Column(@"TaskType")]
        public int TaskType { get; set; }

        /// <summary>
        /// The escalation indicator of the task
        /// </summary>
        [Column(@"EscalateIndicator")]
        public int EscalateIndicator { get; set; }

        /// <summary>
        /// The icon name to use when the escalate indicator column is not normal
        /// </summary>
        [Column(@"EscalateIconId")]
        public Guid? EscalateIconId { get; set; }

        /// <summary>
        /// Indicates if this job is confidential and should be displayed in red
        /// </summary>
        [Column(@"Confidential")]
        public bool Confidential { get; set; }

        /// <summary>
        /// Indicates the date and time that a job must be started by
        /// </summary>
        [Column(@"StartBy")]
        public DateTime? StartBy { get; set; }

        /// <summary>
        /// Indicates if the title of this task is originally been auto generated and instead should be equal to attribute 16 of the files record
        /// </summary>
        [Column(@"AutoGeneratedTitle")]
        public bool AutoGeneratedTitle { get; set; }

        /// <summary>
        /// The foreign key to the step description text (replaced status)
        /// </summary>
        [Column(@"StepDescriptionId")]
        public Guid? StepDescriptionId { get; set; }

        /// <summary>
        ///  The foreign key to the step icon name (replaced state)
        /// </summary>
        [Column(@"StepIconId")]
        public Guid? StepIconId { get; set; }

        /// <summary>
        /// Indicates if this job has been previously sent to, and processed by, editing
        /// This flag is used to validate profiling changes after sending as some are no allowed to be changed
        /// </summary>
        [Column(@"Copied")]
        public bool Copied { get; set; }

        /// <summary>
        /// Indicates if this job is open
        /// </summary>
        [Column(@"Open")]
        public bool Open { get; set; }

        /// <summary>
        /// When syncing jobs with the desktop app this value should be used to only open the job locally and not globally
        /// </summary>
        [IgnoreOnSyncUpdate]
        [Column(@"OpenLocally")]
        public bool OpenLocally { get; set; }

        /// <summary>
        /// Indicates if the task has any attachments associated
        /// </summary>
        [Column(@"HasAttachment")]
        public bool HasAttachment { get; set; }

        /// <summary>
        /// Indicates if the task has any comments associated
        /// </summary>
        [Column(@"HasComments")]
        public bool HasComments { get; set; }

        /// <summary>
        /// Optional foreign key for the StepText navigation. Because the Guid is nullable the
        /// relationship is optional, and StepText is null whenever StepTextId is null.
        /// WorkflowStep, by contrast, is a non-nullable Guid and always carries a value. Code that
        /// shows step text has to handle both the null key and the null navigation.
        /// </summary>
        [Column(@"StepTextId")]
        public Guid? StepTextId { get; set; }

        /// <summary>
        /// Indicates whether this transcription (this should only be applicable to jobs awaiting review or complete according to the original API) should be used for
        /// corrections later
        /// </summary>
        [Column(@"UseForCorrections")]
        public bool UseForCorrections { get; set; }

        /// <summary>
        /// The index is declared with IsUnique = false, so any number of tasks may share the same
        /// Timestamp value, and it lets lookups by Timestamp use the index instead of scanning the
        /// table. Required adds no real check here because DateTime is a value type and always has
        /// a value. A task that is never given a timestamp is saved as default(DateTime), which is
        /// 0001-01-01 00:00:00, without any validation error.
        /// </summary>
        [Column(@"Timestamp"), Required, Index("TimestampIndex", IsUnique = false, IsClustered = false)]
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// HH:mm:ss
        /// </summary>
        [Column(@"EffortEstimate")]
        public int? EffortEstimate { get; set; }

        /// <summary>
        /// Foreign key to retrieve the language text for 'Deadline State'
        /// </summary>
        [Column(@"DeadlineStateTextId")]
        public Guid? DeadlineStateTextId { get; set; }

        /// <summary>
        /// The unique identifier for the user that originally created the task in the system
        /// </summary>
        [Column(@"CreatedBy")]
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// The user name of the person that originally created the task in the system
        /// </summary>
        [Column(@"CreatedByName"), StringLength(50)]
        public string CreatedByName { get; set; }

        #endregion Properties

        #region SQL JOINT FIELDS

        /// <summary>
        /// Foreign key to indicate the workflow that this task is associated with
        /// </summary>
        [ForeignKey("Workflow")]
        public virtual Workflow WorkflowModel { get; set; }

        /// <summary>
        /// Foreign key reference to the priority that this task is associated with
        /// </summary>
        [ForeignKey("Priority")]
        public virtual Priority PriorityModel { get; set; }

        /// <summary>
        /// Carries the state icon column on an open task
        /// </summary>
        [ForeignKey("State")]
        public virtual File StateIcon { get; set; }

        /// <summary>
        /// Foreign key to be used for the escalation icon
        /// </summary>
        [ForeignKey("EscalateIconId")]
        public virtual File EscalateIcon { get; set; }

        /// <summary>
        /// Foreign key to be used to retrieve the transcription icon
        /// </summary>
        [ForeignKey("TranscriptionIconId")]
        public virtual File TranscriptionIcon { get; set; }

        /// <summary>
        /// Foreign key to be used to retrieve status text replaced
        /// </summary>
        [ForeignKey("StepDescriptionId")]
        public virtual LanguageText StepDescriptionText { get; set; }

        /// <summary>
        /// Foreign key to be used to retrieve deadline state name replaced
        /// </summary>
        [ForeignKey("DeadlineStateTextId")]
        public virtual LanguageText DeadlineStateText { get; set; }

        /// <summary>
        /// Foreign key used to retrieve the state name
        /// </summary>
        [ForeignKey("StepTextId")]
        public virtual LanguageText StepText { get; set; }
        #endregion

        #region ADDITIONAL MODEL PROPERTIES

        /// <summary>
        /// The identifier of the profiling master source that generated this job
        /// </summary>
        [Column(@"ProfilingSourceId")]
        public Guid? ProfilingSourceId { get; set; }

        /// <summary>
        /// The identifier of the office that originally submitted this job from the desktop app
        /// The office identifier is used to decode the server location path to retrieve the original files
        /// </summary>
        [Column(@"OfficeId")]
        public Guid? OfficeId { get; set; }

        /// <summary>
        /// The original task identifier when the task was grouped/merged to form a child
        /// </summary>
        [Column(@"GroupTaskIdentifier"), StringLength(50)]
        public string GroupTaskIdentifier { get; set; }

        /// <summary>
        /// Indicates if the efforte estimate have been auto generated
        /// </summary>
        [Column(@"AutoGeneratedEffortEstimate")]
        public bool AutoGeneratedEffortEstimate { get; set; }

        /// <summary>
        /// Determines if the workflow has previously been set by the user or is using the default update workflow behaviour
        /// </summary>
        [Column(@"WorkflowSetByUser")]
        public bool WorkflowSetByUser { get; set; }

        /// <summary>
        /// Determines if the tasks has been actioned as a merge
        /// </summary>
        [Column(@"MergeActioned")]
        public bool? MergeActioned { get; set; }

        /// <summary>
        /// Represents the original eTag of the document before processing i.e. copying/stub generation 
        /// This property was added as it was required that when restarting the api server if the file etag was different then apply generate a new task
        /// </summary>
        [Column(@"ETag"), StringLength(256)]
        public string ETag { get; set; }

        /// <summary>
        /// Not mapped so that it can be setup when a Task entitiy is created
        /// </summary>
        [NotMapped]
        public TaskFile AudioFile { get { return Files.FirstOrDefault(f => f.Type == TaskFileTypes.Audio); } }
        #endregion

        #region NAVIGATIONAL PROPERTIES

        /// <summary>
        /// An entity registered in the files table against this task i.e. file, audio etc
        /// </summary>
        [InverseProperty("Task")]
        public virtual ICollection<TaskFile> Files { get; set; }

        /// <summary>
        /// All entities registered in the comments table against this task
        /// </summary>
        [InverseProperty("Task")]
        public virtual ICollection<TaskComment> Comments { get; set; } = new List<TaskComment>();

        /// <summary>
        /// Starts as an empty list so performance entries can be added to a new Task before it is
        /// saved, with no null check. The property is virtual, so when EF6 proxies and lazy loading
        /// are enabled, loading can swap this list for a tracked collection. Code must not hold on
        /// to the original list instance and expect it to be the one that is loaded.
        /// </summary>
        [InverseProperty("Task")]
        public virtual ICollection<Performance> PerformanceData { get; set; } = new List<Performance>();

        /// <summary>
        /// Each TaskCustomAttribute is keyed on TaskId plus Name. Adding two entries with the same
        /// Name to one task therefore gives two rows with the same key, and the save fails. To
        /// change a value, update the existing entry rather than adding a second one with the same
        /// Name.
        /// </summary>
        [InverseProperty("Task")]
        public virtual ICollection<TaskCustomAttribute> CustomAttributes { get; set; } = new List<TaskCustomAttribute>();

        /// <summary>
        /// Carries the same IgnoreOnSyncUpdate marker as OpenLocally. Any handling that code gives
        /// to that attribute during sync updates applies to this collection as well as to the
        /// scalar property.
        /// </summary>
        [InverseProperty("Tasks"), IgnoreOnSyncUpdate]
        public virtual ICollection<Folder> Folders { get; set; } = new List<Folder>();
        #endregion

        #region HELPER PROPERTIES

        /// <summary>
        /// This navigation property will be populated on demand when requested rather than each time a task is requested from the database
        /// </summary>
        public virtual ICollection<DeadlineInformation> DeadlineEntries { get; set; }
        #endregion HELPER PROPERTIES

        #region SYNC SERVICE PROPERTIES

        /// <summary>
        /// Indicates if we need to save changes on this model
        /// Generally used for bulk operations when an item in a collection has been modified
        /// If this value is set to true then we invoke a method to save the changes
        /// Once DoCommit has been set to true, then this flag will be reset to false before executing sync actions
        /// </summary>
        [Column(@"DoCommit")]
        public bool DoCommit { get; set; }

        /// <summary>
        /// The action that needs to be performed i.e. update, delete, add no action, restore
        /// This is the last action that we've necessarily successfully completed on the sync server
        /// </summary>
        [Column(@"SyncAction")]
        public int SyncAction { get; set; }

        /// <summary>
        /// The status of the action
        /// </summary>
        [Column(@"SyncStatus")]
        public int SyncStatus { get; set; }

        /// <summary>
        /// An optional error code associated with this sync operation
        /// This is typically be a pre-defined error code
        /// </summary>
        [Column(@"SyncErrorCode")]
        public int? SyncErrorCode { get; set; }

        /// <summary>
        /// An optional error message indicating problems on importing 
        /// </summary>
        [Column(@"SyncErrorMessage"), StringLength(8000)]
        public string SyncErrorMessage { get; set; }

        /// <summary>
        /// Stored as a 64-bit long, like AuxFileTimestamp. Narrowing either property to int would
        /// truncate any value above Int32.MaxValue, which is 2147483647.
        /// </summary>
        [Column(@"SyncOptions")]
        public long SyncOptions { get; set; }

        /// <summary>
        /// This is always set to a current date and time before kicking off the synchronising of the peformance table
        /// In some cases, rather than sending down the full performance data when it hasn't been modified since the last call, we send down 
        /// a request to only send the aux file. At this point we don't want to ignore performance data that is dated prior to this point
        /// so we set the auxillary file timestamp that acts as a starting point when transporting the data
        /// </summary>
        [Column(@"AuxFileTimestamp"), Required]
        public long AuxFileTimestamp { get; set; }
        #endregion SYNC SERVICE PROPERTIES

        #region METHODS

        /// <summary>
        /// Defines the unique key
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey()
        {
            // The returned key must match the single [Key] column, which is Id. If the key
            // definition changes, this array has to change with it. A composite key is listed in
            // its column order, as TaskCustomAttribute does with { TaskId, Name }.
            return new object[] { Id };
        }

        #endregion METHODS

    }
}
