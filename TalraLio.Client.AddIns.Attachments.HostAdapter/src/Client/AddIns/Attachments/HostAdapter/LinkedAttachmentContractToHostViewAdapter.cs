/*
 * Presents a linked attachment contract from the add-in as a host-side ILinkedAttachmentView.
 * Reads and writes of FileGuid, FileName, FilePath and Extension go straight through to the
 * contract, the same way the file attachment adapter handles them.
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
  public class LinkedAttachmentContractToHostViewAdapter : ILinkedAttachmentView
  {
    private readonly ILinkedAttachmentContract _linkedAttachmentContract;

    public LinkedAttachmentContractToHostViewAdapter(ILinkedAttachmentContract linkedAttachmentContract)
    {
      _linkedAttachmentContract = linkedAttachmentContract;
    }

    #region ILinkedAttachmentView Members

    public Guid FileGuid { get { return _linkedAttachmentContract.FileGuid; } }

    public String FileName
    {
      get { return _linkedAttachmentContract.FileName; }
      set { _linkedAttachmentContract.FileName = value; }
    }

    public String FilePath
    {
      get { return _linkedAttachmentContract.FilePath; }
      set { _linkedAttachmentContract.FilePath = value; }
    }

    public String Extension
    {
      get { return _linkedAttachmentContract.Extension; }
      set { _linkedAttachmentContract.Extension = value; }
    }

    /// <summary>
    /// FileSize exists only on this adapter and is never forwarded to the contract. It is null for
    /// every newly wrapped link, and the add-in never sees a value set here.
    /// </summary>
    public long? FileSize { get; set; }

    #endregion
  }
}
