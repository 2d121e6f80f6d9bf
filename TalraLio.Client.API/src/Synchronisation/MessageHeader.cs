/*
 * Holds constant names for an Update element and its attributes, alongside nullable values for
 * each, so a header lacking any of them can be represented as null.
 */
using System;

namespace TalraLio.Client.API.Synchronisation
{
    internal class MessageHeader
    {
        public const string UpdateElement = "Update";
        public const string UserAttribute = "User";
        public const string TimestampAttribute = "Timestamp";
        public const string LastResyncAttribute = "LastResync";
        public const string LastFullRefreshAttribute = "LastFullRefresh";

        public Guid? UserId { get; set; }

        public long? Timestamp { get; set; }

        public DateTime? LastResync { get; set; }

        public DateTime? LastFullRefresh { get; set; }
    }
}
