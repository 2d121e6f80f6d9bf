using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
	/// <summary>
	/// The minimal task identity. TaskInfo extends it with workflow and state fields.
	/// </summary>
	[Serializable]
	[DataContract]
	public class BasicTaskInfo
	{
		#region Public Fields
		[DataMember]
		public Guid TaskGuid;
		[DataMember]
		public string Title;
		[DataMember]
		public Guid AuthorGuid;
		#endregion
	}

	[Serializable]
	[DataContract]
	public class TaskInfo : BasicTaskInfo
	{
		/// <summary>
		/// The state the task is in
		/// </summary>
		[DataMember]
		public Guid StateGuid;

		[DataMember]
		public string AuthorName;

		/// <summary>
		/// The length of the dictation task. The concrete implementation
		/// of this type will decide the granularitiy of the timings e.g. milliseconds.
		/// </summary>
		[DataMember]
		public TimeSpan Length;

		/// <summary>
		/// The User that has the task locked
		/// </summary>
		[DataMember]
		public Guid? LockedByUserGuid;

		/// <summary>
		/// The Workflow that the task is attached to
		/// </summary>
		[DataMember]
		public Guid WorkflowGuid;

		/// <summary>
		/// The Workflow step that the task is currently at
		/// </summary>
		[DataMember]
		public Guid WorkflowStepGuid;

		/// <summary>
		/// The Workflow  step type that the task is currently at
		/// </summary>
		[DataMember]
		public Guid WorkflowStepTypeGuid;


		#region Extended fields

		/// <summary>
		/// These fields are optional on the wire, so older peers may omit them and they fall back
		/// to their default values.
		/// </summary>
		[DataMember(IsRequired = false)]
		public bool FileRequired;

		[DataMember(IsRequired = false)]
		public DateTime? CreationDate;

		/// <summary>
		/// Priority is a Guid rather than a nullable type, so an omitted value arrives as
		/// Guid.Empty.
		/// </summary>
		[DataMember(IsRequired = false)]
		public Guid Priority;

		[DataMember(IsRequired = false)]
		public DateTime? PriorityEscalate;

		[DataMember(IsRequired = false)]
		public DateTime? RequiredBy;

		/// <summary>
		/// Defaults to 0 when omitted. The unit is not defined here.
		/// </summary>
		[DataMember(IsRequired = false)]
		public int TimezoneOffset;

		[DataMember(IsRequired = false)]
		public DictationSource Source;

		[DataMember(IsRequired = false)]
		public string WorkType;

		/// <summary>
		/// TaskType and ReferenceId are plain ints with no meaning defined in this class.
		/// </summary>
		[DataMember(IsRequired = false)]
		public int TaskType;

		[DataMember(IsRequired = false)]
		public int ReferenceId;

		#endregion

	}
}
