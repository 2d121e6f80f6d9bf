/*
 * ActionData is one step of a job. It links back through jobGuid and carries status, XML contents
 * and error text. ScheduledTaskData pairs a schedule Guid string with its XML.
 */
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
	[DataContract]
	public  class ActionData
	{
		[DataMember]
		public string jobGuid;

		[DataMember]
		public string actionGuid;

		[DataMember]
		public string name;

		[DataMember]
		public int status;

		[DataMember]
		public string xmlContents;

		[DataMember]
		public string errorText;
	}
  	[DataContract]
  	public  class ScheduledTaskData
  	{
		[DataMember]
		public string scheduleGuid;

		[DataMember]
		public string scheduleXml;
	}
}
