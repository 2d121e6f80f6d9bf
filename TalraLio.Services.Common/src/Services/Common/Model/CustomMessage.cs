/*
 * Extends the Message contract with a single free-text message string.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
	[DataContract]
	public class CustomMessage : Message
	{
		[DataMember]
		public string Message { get; set; }
	}
}
