/*
 * Plain holder for a named connection pool's maximum size and timeout.
 */
using System;

namespace TalraLio.Services.Common.Configuration
{
    public class ConnectionPool
    {
        public string Name { get; set; }
        public int MaxSize { get; set; }
        public TimeSpan Timeout { get; set; }
    }
}
