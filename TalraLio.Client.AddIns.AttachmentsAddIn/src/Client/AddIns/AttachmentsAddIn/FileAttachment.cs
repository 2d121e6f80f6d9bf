using System;
using System.AddIn.Pipeline;
using TalraLio.Client.AddIns.Attachments.AddInView;

namespace TalraLio.Client.AddIns.AttachmentsAddIn
{
	/// <summary>
	/// A file from the file system, attached to a task as a copy of the file.
	/// The add-in adapter hands it to the host across the add-in boundary, hence ContractBase.
	/// </summary>
	public class FileAttachment : ContractBase, IFileAttachment
	{
		public Guid FileGuid { get; set; }

		public string FileName { get; set; }

		public string FilePath { get; set; }

		public string Extension { get; set; }
	}
}
