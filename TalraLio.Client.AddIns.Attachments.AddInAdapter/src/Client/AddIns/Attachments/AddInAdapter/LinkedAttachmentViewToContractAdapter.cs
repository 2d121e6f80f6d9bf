/*
 * Wraps an add-in-side ILinkedAttachment as an ILinkedAttachmentContract so it can be returned
 * across the pipeline; both AddLinks and AddNrlLinks build these. Every property forwards to the
 * wrapped view, so changes made by the host land directly on the add-in's object.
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
    public class LinkedAttachmentViewToContractAdapter : ContractBase, Contract.ILinkedAttachmentContract
    {
        private readonly View.ILinkedAttachment _linkedFile;

        public LinkedAttachmentViewToContractAdapter(View.ILinkedAttachment linkedFile)
        {
            _linkedFile = linkedFile;
        }

        /// <summary>
        /// Has no setter, so the link's identity stays whatever the view reports.
        /// </summary>
        public Guid FileGuid
        {
            get { return _linkedFile.FileGuid; }
        }

        public string FileName
        {
            get { return _linkedFile.FileName; }
            set { _linkedFile.FileName = value; }
        }

        public string FilePath
        {
            get { return _linkedFile.FilePath; }
            set { _linkedFile.FilePath = value; }
        }

        public string Extension
        {
            get { return _linkedFile.Extension; }
            set { _linkedFile.Extension = value; }
        }
    }
}
