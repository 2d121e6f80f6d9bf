/*
 * Shows a pipeline linked-attachment contract to the add-in as its ILinkedAttachment view;
 * OpenLink creates one before handing the link to the add-in. Like the file adapter, it stores
 * nothing of its own: FileGuid is read-only, and FileName, FilePath and Extension read and write
 * straight through to the contract.
 */
using System;
using System.AddIn.Pipeline;
using System.Diagnostics.CodeAnalysis;
using Contract = TalraLio.Client.AddIns.Attachments.Contract;
using View = TalraLio.Client.AddIns.Attachments.AddInView;

namespace TalraLio.Client.AddIns.Attachments.AddInAdapter
{
    [AddInAdapter]
    [ExcludeFromCodeCoverage]
    public class LinkedAttachmentContractToViewAdapter : ContractBase, View.ILinkedAttachment
    {
        private readonly Contract.ILinkedAttachmentContract _linkedAttachment;

        public LinkedAttachmentContractToViewAdapter(Contract.ILinkedAttachmentContract linkedAttachment)
        {
            _linkedAttachment = linkedAttachment;
        }

        public Guid FileGuid
        {
            get { return _linkedAttachment.FileGuid; }
        }

        public string FileName
        {
            get { return _linkedAttachment.FileName; }
            set { _linkedAttachment.FileName = value; }
        }

        public string FilePath
        {
            get { return _linkedAttachment.FilePath; }
            set { _linkedAttachment.FilePath = value; }
        }

        public string Extension
        {
            get { return _linkedAttachment.Extension; }
            set { _linkedAttachment.Extension = value; }
        }
    }
}
