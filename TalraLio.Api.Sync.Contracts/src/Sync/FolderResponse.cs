using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// A folder. Keys: 0 Guid, 1 Parent, 2 Name, 3 Type, 4 Visible, 5 FolderOrder, 6 Deleted, 7 Owner,
    /// 8 UserFolder, 9 CompanyGuid.
    /// </summary>
    [MessagePackFormatter(typeof(FolderResponseFormatter))]
    public class FolderResponse
    {
        public Guid Guid { get; set; }
        public Guid Parent { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public bool Visible { get; set; }
        public int FolderOrder { get; set; }
        public bool Deleted { get; set; }
        public Guid? Owner { get; set; }
        public bool UserFolder { get; set; }
        public Guid? CompanyGuid { get; set; }
    }
}
