/*
 * Wraps a host-side file attachment view as an IFileAttachmentContract so it can cross the add-in
 * boundary, as OpenFile does. FileGuid, FileName, FilePath and Extension each read and write the
 * view directly. ContractBase supplies the contract lifetime handling, and the view's FileSize is
 * not exposed through this adapter.
 */
using System;
using System.AddIn.Pipeline;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.AddIns.Attachments.Contract;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;

namespace TalraLio.Client.AddIns.Attachments.HostAdapter
{
  [HostAdapter]
  [ExcludeFromCodeCoverage]
  public class FileAttachmentViewToContractHostAdapter : ContractBase, IFileAttachmentContract
  {
    private readonly IFileAttachmentView _attachmentView;

    public FileAttachmentViewToContractHostAdapter(IFileAttachmentView attachmentView)
    {
      _attachmentView = attachmentView;
    }

    #region IFileAttachmentContract Members

    public Guid FileGuid { get { return _attachmentView.FileGuid; } }

    public String FileName
    {
      get { return _attachmentView.FileName; }
      set { _attachmentView.FileName = value; }
    }

    public String FilePath
    {
      get { return _attachmentView.FilePath; }
      set { _attachmentView.FilePath = value; }
    }

    public String Extension
    {
      get { return _attachmentView.Extension; }
      set { _attachmentView.Extension = value; }
    }

    #endregion
  }
}
