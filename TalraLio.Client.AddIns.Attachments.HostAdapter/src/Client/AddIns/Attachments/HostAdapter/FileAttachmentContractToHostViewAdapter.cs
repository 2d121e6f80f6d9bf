/*
 * Presents a file attachment contract from the add-in as a host-side IFileAttachmentView. Reads
 * and writes of FileGuid, FileName, FilePath and Extension pass straight through to the contract.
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
  public class FileAttachmentContractToHostViewAdapter : IFileAttachmentView
  {
    private readonly IFileAttachmentContract _fileAttachmentContract;

    public FileAttachmentContractToHostViewAdapter(IFileAttachmentContract fileAttachmentContract)
    {
      _fileAttachmentContract = fileAttachmentContract;
    }

    #region IFileAttachmentView Members

    public Guid FileGuid { get { return _fileAttachmentContract.FileGuid; } }

    public String FileName
    {
      get { return _fileAttachmentContract.FileName; }
      set { _fileAttachmentContract.FileName = value; }
    }

    public String FilePath
    {
      get { return _fileAttachmentContract.FilePath; }
      set { _fileAttachmentContract.FilePath = value; }
    }

    public String Extension
    {
      get { return _fileAttachmentContract.Extension; }
      set { _fileAttachmentContract.Extension = value; }
    }

    /// <summary>
    /// FileSize is held only on this adapter and never reaches the contract. It starts as null for
    /// every wrapped attachment, and a value set here is not seen by the add-in.
    /// </summary>
    public long? FileSize { get; set; }

    #endregion
  }
}
