/*
 * Shows a pipeline file-attachment contract to the add-in as its own IFileAttachment view;
 * OpenFile creates one for each file the host asks to open. Nothing is stored locally. Every
 * getter and setter goes straight through to the wrapped contract, so a value the add-in sets
 * changes the contract object itself.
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
    public class FileAttachmentContractToViewAdapter : ContractBase, View.IFileAttachment
    {
        private readonly Contract.IFileAttachmentContract _fileAttachment;

        public FileAttachmentContractToViewAdapter(Contract.IFileAttachmentContract fileAttachment)
        {
            _fileAttachment = fileAttachment;
        }

        /// <summary>
        /// Has only a getter because the file's identity comes from the contract and cannot be
        /// changed through the view.
        /// </summary>
        public Guid FileGuid
        {
            get { return _fileAttachment.FileGuid; }
        }

        public string FileName
        {
            get { return _fileAttachment.FileName; }
            set { _fileAttachment.FileName = value; }
        }

        public string FilePath
        {
            get { return _fileAttachment.FilePath; }
            set { _fileAttachment.FilePath = value; }
        }

        public string Extension
        {
            get { return _fileAttachment.Extension; }
            set { _fileAttachment.Extension = value; }
        }
    }
}
