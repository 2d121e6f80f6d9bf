using System;
using System.Threading;

namespace TalraLio.Services.Common.ServiceModel.Security
{
    /// <summary>
    /// A security token id unique within the process: a prefix made once per process from a new
    /// Guid, then a running number.
    /// </summary>
    public sealed class SecurityUniqueId
    {
        private static readonly string Prefix = "uuid-" + Guid.NewGuid() + "-";
        private static long _nextId;

        private SecurityUniqueId(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public static SecurityUniqueId Create()
        {
            return new SecurityUniqueId(Prefix + Interlocked.Increment(ref _nextId));
        }
    }
}
