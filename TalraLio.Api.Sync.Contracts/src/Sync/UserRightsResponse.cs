using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>A right granted to a user. Keys: 0 UserId, 1 RightId, 2 Deleted.</summary>
    [MessagePackFormatter(typeof(UserRightsResponseFormatter))]
    public class UserRightsResponse
    {
        public Guid UserId { get; set; }
        public Guid RightId { get; set; }
        public bool Deleted { get; set; }
    }
}
