/*
 * Attachment record for a linked document: a fresh GUID, the display name, the link path, and an
 * extension supplied by the caller rather than derived.
 */
using TalraLio.Client.AddIns.Attachments.AddInView;
using System;
using System.AddIn.Pipeline;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class NetDocumentsLinkedAttachment : ContractBase, ILinkedAttachment
    {
        internal NetDocumentsLinkedAttachment(string fileName, string filePath, string extension)
        {
            // Every construction gets a new GUID, even for the same link.
            FileGuid = Guid.NewGuid();

            FileName = fileName;
            FilePath = filePath;
            Extension = extension;
        }

        public Guid FileGuid { get; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string Extension { get; set; }
    }
}
