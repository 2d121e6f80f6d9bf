/*
 * Data contracts for document properties. DocumentProperty ties one named property value to a file
 * by FileGuid. DocumentPropertyMapping describes a property by its Guid, names and description,
 * and carries no file or value.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Integration.DocumentProperties.Common
{
	[DataContract]
	public class DocumentProperty
	{
		[DataMember]
		public Guid FileGuid { get; set; }

		[DataMember]
		public Guid PropertyGuid { get; set; }

		[DataMember]
		public string InternalName { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Value { get; set; }
	}

	[DataContract]
	public class DocumentPropertyMapping
	{
		[DataMember]
		public Guid PropertyGuid { get; set; }

		[DataMember]
		public string InternalName { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }
	}
}
