using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// A priority. Keys: 0 Id, 1 DescriptionId, 2 SortOrder, 3 Colour, 4 IconGuid, 5 IsDefault, 6 IsHighest,
    /// 7 IsDefaultDueBy, 8 Deleted, 9 EscalateType.
    /// </summary>
    [MessagePackFormatter(typeof(PriorityResponseFormatter))]
    public class PriorityResponse
    {
        public Guid Id { get; set; }
        public Guid DescriptionId { get; set; }
        public int SortOrder { get; set; }
        public int Colour { get; set; }
        public Guid IconGuid { get; set; }
        public bool IsDefault { get; set; }
        public bool IsHighest { get; set; }
        public bool IsDefaultDueBy { get; set; }
        public bool Deleted { get; set; }
        public int EscalateType { get; set; }
    }
}
