/*
 * Attachment record for a downloaded document: a fresh GUID, the display name, the local path and
 * an extension derived from the name.
 */
using TalraLio.Client.AddIns.Attachments.AddInView;
using System;
using System.AddIn.Pipeline;
using System.IO;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class NetDocumentsFileAttachment : ContractBase, IFileAttachment
    {
        internal NetDocumentsFileAttachment(string fileName, string filePath)
        {
            // Each instance gets a new GUID, so two attachments of the same file are still
            // distinct.
            FileGuid = Guid.NewGuid();

            FileName = fileName;
            FilePath = filePath;
            // The extension comes from the name, not the path: "brief.docx" gives ".docx".
            Extension = Path.GetExtension(fileName);
        }

        public Guid FileGuid { get; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string Extension { get; set; }
    }
}
