/*
 * Data contract describing a workflow: its guid, name, description and caption as strings, a sort
 * order, an icon guid, its groups and steps, and its escalation settings. The workflow guid is
 * carried as a string, while escalateTo is a Guid.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.NetCommon;
using System.Runtime.Serialization;
using TalraLio.WcfServices.FileTransfer;

namespace TalraLio.WcfServices
{
	[DataContract]
	public class WorkflowData
	{
		[DataMember]
		public String guid;
		[DataMember]
		public String name;
		[DataMember]
		public String description;
		[DataMember]
		public String caption;
		[DataMember]
		public int sortorder;
		[DataMember]
		public String iconGuid;			// icon guid
		[DataMember]
        public List<GroupData> groups;
		[DataMember]
		public bool escalates;
		[DataMember]
		public Guid escalateTo;
		[DataMember]
		public DateTime escalationTime;
		[DataMember]
		public bool escalateOnWeekends;
		[DataMember]
		public int escalateAlertPeriodMinutes;
		[DataMember]
		public bool notifyEscalateOccurred;
		
		[DataMember]
		public List<WorkflowStep> steps;
	}
}
