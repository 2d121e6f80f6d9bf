/*
 * Declares the WCF message contracts for uploading and downloading files and auxiliary files.
 * Identity tokens, GUIDs, sizes and file info travel as SOAP headers. Where a message carries file
 * bytes, they are its single body member. FileTransferInfo is itself a header of
 * UploadFileMessage, and the internal auxiliary upload extends the public one with an owner GUID
 * header.
 */
using System;
using System.ServiceModel;
using TalraLio.Core;

namespace TalraLio.WcfServices.FileTransfer
{
	[MessageContract]
	[Serializable]
	public class FileTransferInfo
	{
		[MessageHeader]
		public IdentityToken identity;
		[MessageHeader]
		public Guid fileGuid;
		[MessageHeader]
		public int fileType;
	}

	[MessageContract]
	public class UploadFileMessage
	{
		[MessageHeader]
		public FileTransferInfo fileInfo;

		[MessageBodyMember]
		public Byte[] fileData;
	}

	[MessageContract]
	public class DownloadFileMessage
	{
		[MessageHeader]
		public long fileSize;

		[MessageBodyMember]
		public Byte[] fileData;
	}

	[MessageContract]
	public class UploadAuxiliaryFileMessage
	{

		[MessageHeader]
		public Guid taskGuid;

		[MessageHeader]
		public AuxiliaryFileInfo auxFileInfo;
		
		[MessageHeader]
		public IdentityToken identity;

		[MessageBodyMember]
		public Byte[] fileData;
	}

	[MessageContract]
	public class UploadAuxiliaryFileInternalMessage: UploadAuxiliaryFileMessage
    {
        [MessageHeader]
        public Guid ownerGuid;
    }

    [MessageContract]
	public class DownloadAuxiliaryFileMessage
	{
		[MessageHeader]
		public IdentityToken identity;

		[MessageHeader]
		public Guid fileGuid;
	}

}
