/*
 * Lets the user pick files through an open-file dialog and wraps each chosen path in a file or
 * linked attachment record. The dialog comes from an injected factory, so a substitute can be
 * passed in, while the parameterless constructor uses the multi-select factory. Paths returned by
 * SelectFiles feed the two conversion methods.
 */
using System;
using System.IO;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.Common.Infrastructure.Constants;
using TalraLio.Client.Common.Infrastructure.Factories.Dialogs;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.AddIns.AttachmentsAddIn
{
	public class AttachmentManager : IAttachmentManager
	{
		private readonly IOpenFileDialogFactory _fileDialogFactory;

		public AttachmentManager()
			: this(new FileDialogFactory())
		{
		}

		public AttachmentManager(IOpenFileDialogFactory fileDialogFactory)
		{
			_fileDialogFactory = fileDialogFactory;
		}

		public string[] SelectFiles()
		{
			IOpenFileDialog openFileDialog = _fileDialogFactory.CreateDialog();
			var result = openFileDialog.ShowDialog();
			// ShowDialog gives a nullable bool, and only an explicit true counts as confirmation,
			// so a cancel or a null result returns null.
			if (result.HasValue && result.Value)
			{
				return openFileDialog.FileNames;
			}

			return null;
		}

		/// <summary>
		/// For C:\docs\plan.txt this keeps the full path, takes FileName plan.txt and Extension
		/// .txt, and assigns a fresh Guid on every call.
		/// </summary>
		public IFileAttachment ConvertFileToAttachment(string fileName)
		{
			return new FileAttachment
				   {
				   	FileGuid = Guid.NewGuid(),
				   	FileName = Path.GetFileName(fileName),
				   	FilePath = fileName,
				   	Extension = Path.GetExtension(fileName)
				   };
		}

		public ILinkedAttachment ConvertFileToLinkedAttachment(string fileName)
		{
			return new LinkedAttachment
				   {
				   	FileGuid = Guid.NewGuid(),
				   	FileName = Path.GetFileName(fileName),
				   	FilePath = fileName,
				   	Extension = Path.GetExtension(fileName)
				   };
		}
	}
}
