/*
 * Holds client connection and sync timing settings. The intervals default to zero, and the
 * nullable flags leave "not set" apart from false.
 */
using System;

namespace TalraLio.Client.API.Services.Models
{
    public class ClientSettings
    {
        public TimeSpan MinReconnectInterval { get; set; } = TimeSpan.Zero;
        public TimeSpan MaxReconnectInterval { get; set; } = TimeSpan.Zero;
        public TimeSpan SyncMessageBufferTimeout { get; set; } = TimeSpan.Zero;
        public TimeSpan SyncMessageBufferStartSyncTimeout { get; set; } = TimeSpan.Zero;
        public bool? EnableCompatibilityCheck { get; set; }
        public bool? RestTaskService { get; set; }
    }
}
