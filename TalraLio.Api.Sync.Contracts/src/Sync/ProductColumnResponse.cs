using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// A task list column. Keys: 0 FolderType, 1 Guid, 2 Id, 3 SourceId, 4 DefaultColumn, 5 DefaultWidth,
    /// 6 ColumnType, 7 MinWidth, 8 Visible, 9 ColumnOrder, 10 Deleted, 11 Right, 12 MinVersion, 13 MaxVersion,
    /// 14 ProductCode, 15 Description.
    /// </summary>
    [MessagePackFormatter(typeof(ProductColumnResponseFormatter))]
    public class ProductColumnResponse
    {
        public int FolderType { get; set; }
        public Guid Guid { get; set; }
        public string Id { get; set; }
        public string SourceId { get; set; }
        public bool DefaultColumn { get; set; }
        public int DefaultWidth { get; set; }
        public int ColumnType { get; set; }
        public short MinWidth { get; set; }
        public bool Visible { get; set; }
        public short ColumnOrder { get; set; }
        public bool Deleted { get; set; }
        public Guid? Right { get; set; }
        public int? MinVersion { get; set; }
        public int? MaxVersion { get; set; }
        public int ProductCode { get; set; }
        public Guid Description { get; set; }
    }
}
