/*
 * Contract for choosing files and turning their paths into attachments, so the add-in can take a
 * substitute.
 */
using TalraLio.Client.AddIns.Attachments.AddInView;

namespace TalraLio.Client.AddIns.AttachmentsAddIn
{
	public interface IAttachmentManager
	{
		string[] SelectFiles();

		IFileAttachment ConvertFileToAttachment(string fileName);

		ILinkedAttachment ConvertFileToLinkedAttachment(string fileName);
	}
}
