/*
 * Serializable option type for a workflow step, with the colour stored as an int and instance
 * limits that have no range checks here.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.WCF.DataTypes.Workflow
{
	[DataContract]
	public class WorkflowStepOptionType
	{
		[DataMember]
		public Guid OptionType;
		[DataMember]
		public string Name;
		[DataMember]
		public int Colour;
		[DataMember]
		public int InstanceLimit;
		[DataMember]
		public int MinimumInstances;
		[DataMember]
		public bool HiddenInClient;
	}
}
