/*
 * Has the same shape as the file attachment but represents a linked document. AddLinks and
 * AddNrlLinks fill it in, and each instance gets its own FileGuid.
 */
using System;
using System.AddIn.Pipeline;
using TalraLio.Client.AddIns.Attachments.AddInView;

namespace TalraLio.Client.AddIns.Attachments.iManage
{
    sealed internal class ImanageLinkAttachment : ContractBase, ILinkedAttachment
    {
        public ImanageLinkAttachment()
        {
            FileGuid = Guid.NewGuid();
        }

        public Guid FileGuid { get; }
        public string FileName { get; set; }
        public string FilePath { get; set; }

        public string Extension { get; set; }
    }
}
