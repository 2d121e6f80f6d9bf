using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
	/// <summary>
	/// One named string value attached to a task through TaskId, with AttributeName as the key.
	/// </summary>
	[DataContract]
	public class CustomAttribute
	{
		[DataMember]
		public string AttributeName { get; set; }

        /// <summary>
        /// Sets the DisplayFormatAttribute.ConvertEmptyStringToNull to false to prevent an empty string from being converted to null
        /// which causes the property to not get serialized.
        /// </summary>
        [DataMember]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string AttributeValue { get; set; }

		[DataMember]
		public Guid TaskId { get; set; }
	}
}
