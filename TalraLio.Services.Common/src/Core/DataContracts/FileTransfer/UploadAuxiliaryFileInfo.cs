/*
 * Bundles an auxiliary file's record, an identity token and the file's bytes into one upload
 * contract.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core.DataContracts.FileTransfer
{
	[DataContract]
	public class UploadAuxiliaryFileInfo
	{
		[DataMember]
		public AuxiliaryFileInfo2 auxFileInfo;
		[DataMember]
		public IdentityToken identity;
		[DataMember]
		public byte[] fileData;
	}
}
