/*
 * Presents file and link attachments to the host as a System.AddIn add-in and hands file selection
 * and conversion to an attachment manager. AddFiles and AddLinks open the same selection dialog
 * and map each chosen path into the matching attachment type. Opening either kind passes its
 * stored path to Process.Start. The flag properties report that files and links are supported, NRL
 * links are not, and no configuration is needed.
 */
using System;
using System.AddIn;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using TalraLio.Client.AddIns.AttachmentsAddIn.Properties;
using TalraLio.Client.AddIns.Attachments.AddInView;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Constants;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.AddIns.AttachmentsAddIn
{
	[AddIn("TalraLio Attachments")]
	public class AttachmentsAddIn : IAddInView
	{
		private readonly IAttachmentManager _attachmentManager;

		public AttachmentsAddIn()
			: this(new AttachmentManager())
		{
		}

		public AttachmentsAddIn(IAttachmentManager attachmentManager)
		{
			_attachmentManager = attachmentManager;
		}

		public void Initialise(CultureInfo culture, string config)
		{
			// Setting the defaults makes threads created later in the app domain use the host's
			// culture too, including for resource lookups; config is not read.
			CultureInfo.DefaultThreadCurrentCulture = culture;
			CultureInfo.DefaultThreadCurrentUICulture = culture;
		}

		public void Close()
		{
		}

		public IFileAttachment[] AddFiles(Guid taskGuid)
		{
			var attachments = _attachmentManager.SelectFiles();

			// A cancelled or empty selection yields null rather than an empty array, so callers
			// must check for null.
			if (attachments == null || attachments.Length == 0)
			{
				return null;
			}

			return attachments
				.Select(attachment => _attachmentManager.ConvertFileToAttachment(attachment))
				.ToArray();
		}
		

		public ILinkedAttachment[] AddLinks(Guid taskGuid)
		{
			var attachments = _attachmentManager.SelectFiles();

			if (attachments == null || attachments.Length == 0)
			{
				return null;
			}

			return attachments
				.Select(attachment => _attachmentManager.ConvertFileToLinkedAttachment(attachment))
				.ToArray();
		}

		/// <summary>
		/// Always returns null, in line with IsNrlAttachmentSupported being false.
		/// </summary>
		public ILinkedAttachment[] AddNrlLinks(Guid taskGuid)
		{
			return null;
		}

		public void OpenFile(IFileAttachment fileAttachment)
		{
			Process.Start(fileAttachment.FilePath);
		}

		public void OpenLink(ILinkedAttachment linkedAttachment)
		{
			Process.Start(linkedAttachment.FilePath);
		}

		public Guid Id
		{
			get
			{
				return TalraLio.Client.API.Constants.FileSources.DefaultFileSourceId;
			}
		}

		public string Name
		{
			get
			{
				return Resources.Details;
			}
		}

		public string Description
		{
			get
			{
				return Resources.Description;
			}
		}

		public bool IsFileAttachmentSupported
		{
			get
			{
				return true;
			}
		}

		public bool IsLinkAttachmentSupported
		{
			get
			{
				return true;
			}
		}

		public bool IsNrlAttachmentSupported
		{
			get
			{
				return false;
			}
		}

		public bool RequiresConfig
		{
			get
			{
				return false;
			}
		}
	}
}
