/*
 * Serializable data contract holding one block of file bytes plus an end-of-file flag.
 */
using System.Runtime.Serialization;

namespace TalraLio.Outsourcing.Service.Interfaces.DataTypes
{
	[DataContract]
	public class DownloadChunk
	{
        [DataMember]
        public byte[] Data { get; set; }
        [DataMember]
        public bool EndOfFile { get; set; }
	}
}
