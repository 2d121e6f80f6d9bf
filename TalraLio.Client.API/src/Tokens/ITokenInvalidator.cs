using System;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common;
using TalraLio.Services.Factory.Interfaces;
using Logger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Tokens
{
    /// <summary>
    /// The public surface of <see cref="OpenIdSecurityTokenProvider"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ITokenInvalidator
    {
        bool IsTokenInvalidated { get; }
        void InvalidateToken();
    }
}
