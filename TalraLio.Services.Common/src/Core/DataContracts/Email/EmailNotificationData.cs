/*
 * Carries the details of one task change for a notification e-mail, as public fields rather than
 * properties.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.DataContracts.Email
{
	[DataContract]
	public class EmailNotificationData
	{
		[DataMember]
		public Guid notificationGuid;
		[DataMember]
		public Guid taskGuid;
		[DataMember]
		public Guid authorGuid;
		[DataMember]
		public string authorName;
		/// <summary>
		/// State, step and workflow come as new and old pairs; all but workflowGuid are nullable.
		/// </summary>
		[DataMember]
		public Guid? stateGuid;
		[DataMember]
		public Guid? oldStateGuid;
		[DataMember]
		public Guid? stepGuid;
		[DataMember]
		public Guid? oldStepGuid;
		[DataMember]
		public DateTime dateChanged;
		[DataMember]
		public string taskTitle;
		[DataMember]
		public string taskPriority;
		[DataMember]
		public int taskLength;
		[DataMember]
		public Guid workflowGuid;
		[DataMember]
		public Guid? oldWorkflowGuid;
		[DataMember]
		public string stepName;
		[DataMember]
		public Guid stepDestination;
	}
}
