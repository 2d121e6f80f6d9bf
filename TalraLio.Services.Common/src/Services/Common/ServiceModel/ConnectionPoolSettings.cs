/*
 * Settings that TalraLioBinding copies into its TCP connection pool group, size and timeouts.
 */
using System;

namespace TalraLio.Services.Common.ServiceModel
{
    public class ConnectionPoolSettings
    {
        public string Name { get; set; }

        public int MaxSize { get; set; }

        public TimeSpan Timeout { get; set; }
    }
}
