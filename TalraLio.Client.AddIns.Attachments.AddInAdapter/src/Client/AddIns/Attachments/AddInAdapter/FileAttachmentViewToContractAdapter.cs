/*
 * Wraps an add-in-side IFileAttachment so it can cross the pipeline as IFileAttachmentContract;
 * AddFiles creates one for each file the add-in returns. The properties forward to the wrapped
 * view and keep no copy, so when the host sets a value it writes into the add-in's object.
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
    public class FileAttachmentViewToContractAdapter : ContractBase, Contract.IFileAttachmentContract
    {
        private readonly View.IFileAttachment _file;

        public FileAttachmentViewToContractAdapter(View.IFileAttachment file)
        {
            _file = file;
        }

        /// <summary>
        /// Read-only, so the host cannot change the file's identity.
        /// </summary>
        public Guid FileGuid
        {
            get { return _file.FileGuid; }
        }

        public string FileName
        {
            get { return _file.FileName; }
            set { _file.FileName = value; }
        }

        public string FilePath
        {
            get { return _file.FilePath; }

            set { _file.FilePath = value; }
        }

        public string Extension
        {
            get { return _file.Extension; }

            set { _file.Extension = value; }
        }
    }
}
