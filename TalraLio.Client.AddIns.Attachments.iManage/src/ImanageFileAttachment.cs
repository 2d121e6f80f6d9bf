/*
 * Carries one downloaded document back to the host. Each instance gets a fresh FileGuid, and
 * ContractBase lets it cross the add-in pipeline boundary.
 */
using System;
using System.AddIn.Pipeline;
using TalraLio.Client.AddIns.Attachments.AddInView;

namespace TalraLio.Client.AddIns.Attachments.iManage
{
    sealed internal class ImanageFileAttachment : ContractBase, IFileAttachment
    {
        public ImanageFileAttachment()
        {
            FileGuid = Guid.NewGuid();
        }

        public Guid FileGuid { get; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string Extension { get; set; }
    }
}
