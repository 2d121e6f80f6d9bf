/*
 * Keeps the current AuthToken in one settable property, with no logic of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    [ExcludeFromCodeCoverage]
    internal class AuthTokenHandler : IAuthTokenHandler
    {
        public AuthToken AuthToken { get; set; }
    }
}
