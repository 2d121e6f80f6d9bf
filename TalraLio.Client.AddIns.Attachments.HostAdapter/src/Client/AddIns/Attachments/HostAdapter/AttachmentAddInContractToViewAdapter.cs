/*
 * Lets the host use an add-in's attachment contract through IAttachmentAddInHostView by passing
 * each call and property across the add-in boundary. When a call returns attachments, each
 * returned contract is wrapped in a contract-to-view adapter. When a call takes an attachment from
 * the host, the host view is wrapped in a view-to-contract adapter first. The constructor takes a
 * lifetime handle on the contract, which ties the add-in's lifetime to this adapter.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.Contract;
using TalraLio.Client.AddIns.Attachments.HostView;
using TalraLio.Client.AddIns.Common;
using TalraLio.Client.Common.Infrastructure.AddIns;
using TalraLio.Client.Common.Infrastructure.AddIns.Attachments;

namespace TalraLio.Client.AddIns.Attachments.HostAdapter
{
  [HostAdapter]
  [ExcludeFromCodeCoverage]
  public class AttachmentAddInContractToViewAdapter : ContractBase, IAttachmentAddInHostView
  {
    private readonly IAttachmentAddInContract _attachmentAddInContract;
    // ReSharper disable NotAccessedField.Local
    private readonly ContractHandle _handle;
    // ReSharper restore NotAccessedField.Local

    public AttachmentAddInContractToViewAdapter(IAttachmentAddInContract attachmentAddInContract)
    {
      _attachmentAddInContract = attachmentAddInContract;
      // ContractHandle acquires a lifetime token on the contract and revokes it when disposed or
      // finalised. The field holding the handle is never read, but it keeps the handle reachable
      // so the token is not released while the adapter is still in use.
      _handle = new ContractHandle(attachmentAddInContract);
    }

    public void Initialise(CultureInfo culture)
    {
      // Delegates to the contract with an empty config string, so it behaves like
      // Initialise(culture, string.Empty).
      _attachmentAddInContract.Initialise(culture, string.Empty);
    }

    public void Close()
    {
      _attachmentAddInContract.Close();
    }

    public void Initialise(CultureInfo culture, string config)
    {
      _attachmentAddInContract.Initialise(culture, config);
    }

    #region IAttachmentAddInHostView Members

    public Guid Id { get { return _attachmentAddInContract.Id; } }
    public string Name { get { return _attachmentAddInContract.Name; } }
    public string Description { get { return _attachmentAddInContract.Description; } }

    public bool IsFileAttachmentSupported { get { return _attachmentAddInContract.IsFileAttachmentSupported; } }
    public bool IsLinkAttachmentSupported { get { return _attachmentAddInContract.IsLinkAttachmentSupported; } }
    public bool IsNrlAttachmentSupported { get { return _attachmentAddInContract.IsNrlAttachmentSupported; } }

    public bool RequiresConfig { get { return _attachmentAddInContract.RequiresConfig; } }

    public IFileAttachmentView[] AddFiles(Guid taskGuid)
    {
      // ToArray wraps every returned contract at once, so the host gets a fixed array of views.
      // For example, three file contracts yield three FileAttachmentContractToHostViewAdapter
      // instances in the same order.
      return _attachmentAddInContract.AddFiles(taskGuid).Select(Convert).ToArray();
    }

    public ILinkedAttachmentView[] AddLinks(Guid taskGuid)
    {
      return _attachmentAddInContract.AddLinks(taskGuid).Select(Convert).ToArray();
    }

    public ILinkedAttachmentView[] AddNrlLinks(Guid taskGuid)
    {
      return _attachmentAddInContract.AddNrlLinks(taskGuid).Select(Convert).ToArray();
    }

    private static IFileAttachmentView Convert(IFileAttachmentContract file)
    {
      return new FileAttachmentContractToHostViewAdapter(file);
    }

    private static ILinkedAttachmentView Convert(ILinkedAttachmentContract link)
    {
      return new LinkedAttachmentContractToHostViewAdapter(link);
    }

    public void OpenFile(IFileAttachmentView fileAttachment)
    {
      try
      {
        _attachmentAddInContract.OpenFile(new FileAttachmentViewToContractHostAdapter(fileAttachment));
      }
      catch (AddInException e)
      {
        throw e;
      }
    }

    public void OpenLink(ILinkedAttachmentView linkedAttachment)
    {
      _attachmentAddInContract.OpenLink(new LinkedAttachmentViewToContractHostAdapter(linkedAttachment));
    }

    #endregion
  }
}
