/*
 * Holds one localised text of a sync message as four settable properties, which the attached
 * MessagePack formatter reads and writes.
 */
using System;
using MessagePack;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>A localised text. Keys: 0 Guid, 1 Locale, 2 Text, 3 Deleted.</summary>
    [MessagePackFormatter(typeof(LanguagesTextResponseFormatter))]
    public class LanguagesTextResponse
    {
        public Guid Guid { get; set; }
        public int Locale { get; set; }
        public string Text { get; set; }
        public bool Deleted { get; set; }
    }
}
