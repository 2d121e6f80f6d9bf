/*
 * Serializable task record that implements ITask with settable members, so services can fill it
 * and clients read it through the interface. Every member except ExtensionData is a DataMember.
 * The class implements IExtensibleDataObject, so members the contract does not know survive a
 * read-and-write round trip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core.Data
{
	[DataContract]
	public class Task : ITask, IExtensibleDataObject
	{
		/// <summary>
		/// ObjectGuid is the only member here that ITask itself does not declare.
		/// </summary>
		[DataMember]
		public Guid ObjectGuid { get; set; }

		[DataMember]
		public string Title { get; set; }

		[DataMember]
		public Guid AuthorGuid { get; set; }

		[DataMember]
		public string Author { get; set; }

		[DataMember]
		public Guid State { get; set; }

		[DataMember]
		public Guid WorkflowGuid { get; set; }

		[DataMember]
		public string Workflow { get; set; }

		[DataMember]
		public Guid WorkflowStepGuid { get; set; }

		[DataMember]
		public string Action { get; set; }

		[DataMember]
		public Guid? WorkflowStepStatusIcon { get; set; }

		[DataMember]
		public Guid PriorityGuid { get; set; }

		[DataMember]
		public string Priority { get; set; }

		[DataMember]
		public bool IsLocked { get; set; }

		[DataMember]
		public Guid? LockedBy { get; set; }

		[DataMember]
		public string LockedByName { get; set; }

		[DataMember]
		public bool IsPasswordProtected { get; set; }

		[DataMember]
		public bool IsConfidentialSend { get; set; }

		[DataMember]
		public Guid? CustomDestinationOwner { get; set; }

		[DataMember]
		public bool HasAttachments { get; set; }

		[DataMember]
		public DateTime CreationDate { get; set; }

		[DataMember]
		public DateTime? RequiredBy { get; set; }

		[DataMember]
		public DateTime? CompletionDate { get; set; }

		[DataMember]
		public int Length { get; set; }

		[DataMember]
		public int DictationSource { get; set; }

		[DataMember]
		public int SourceTimezone { get; set; }

		/// <summary>
		/// Declared as IDictionary, so the serializer has to handle an interface type; it is null
		/// unless set.
		/// </summary>
		[DataMember]
		public IDictionary<string, string> CustomAttributes { get; set; }

		[DataMember]
		public Guid? Company { get; set; }

		[DataMember]
		public string WorkType { get; set; }

		[DataMember]
		public Guid Location { get; set; }

		/// <summary>
		/// Holds unrecognized data that DataContractSerializer read, and writes it back when the
		/// object is serialized again.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
