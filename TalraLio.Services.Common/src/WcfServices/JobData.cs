/*
 * A job with its status, date and list of ActionData steps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
	[DataContract]
	public  class JobData
	{
		[DataMember]
		public string guid;

		[DataMember]
		public string name;

		[DataMember]
		public string description;

		[DataMember]
		public int status;
		
		[DataMember]
		public DateTime date;

		[DataMember]
		public List< ActionData > actions;

		/// <summary>
		/// Gives new instances an empty list. DataContractSerializer does not run constructors, so
		/// deserialized instances take actions from the message.
		/// </summary>
		public JobData()
		{
			actions = new List<ActionData>();
		}
	}
}
