/*
 * PriorityData describes one priority: its display settings, default flags, order and escalation
 * settings. PriorityMapping links a source type and priority string to a priority Guid.
 * DictationDetailsData bundles priorities with destinations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace TalraLio.WcfServices
{
	[DataContract]
	public class PriorityData
	{
		[DataMember]
		public string guid;

		[DataMember]
		public string name;

		[DataMember]
		public string description;

		[DataMember]
		public int textColour;

		[DataMember]
		public string iconGuid;

		[DataMember]
		public bool setAsDefault;

		[DataMember]
		public string escalateToName;

		[DataMember]
		public string escalateToGuid;

		/// <summary>
		/// DateTime is non-nullable, so an unset escalateTime carries DateTime.MinValue rather than
		/// no value.
		/// </summary>
		[DataMember]
		public DateTime escalateTime;

		[DataMember]
		public int escalateDays;

		[DataMember]
		public int escalateType;

		[DataMember]
		public bool escalateNonWorkingDays;

		[DataMember]
		public int order;

        [DataMember]
        public int escalateAlertPeriodMinutes;

		[DataMember]
		public bool notifyEscalateOccurred;

		[DataMember]
		public bool setAsDefaultDueBy;
	}

	[DataContract]
	public class PriorityMapping
	{
		[DataMember]
		public int SourceType;

		[DataMember]
		public string SourcePriority;

		[DataMember]
		public Guid MappedPriorityId;
	}

	/// <summary>
	/// The serializer sends the destinations dictionary as key/value entries. Each key appears
	/// once.
	/// </summary>
	[DataContract]
  	public class DictationDetailsData
  	{
    	[DataMember]
    	public List<PriorityData> priorities;

    	[DataMember]
    	public Dictionary<string, string> destinations;
    
 	}

}
