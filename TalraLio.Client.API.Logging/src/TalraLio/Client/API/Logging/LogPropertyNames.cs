/*
 * Property-name constants, each set by nameof to its own identifier, so UserId holds "UserId".
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Logging
{
    [ExcludeFromCodeCoverage]
    internal static class LogPropertyNames
    {
        public const string UserId = nameof(UserId);
        public const string CompanyId = nameof(CompanyId);
        public const string SessionId = nameof(SessionId);
    }
}
