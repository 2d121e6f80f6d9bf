using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Security;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common;
using TalraLio.Services.Factory.Interfaces;
using Logger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Tokens
{
    /// <summary>
    /// The public surface of <see cref="SecurityTokenProviderFactory"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ISecurityTokenProviderFactory
    {
        ISecurityTokenProvider Create(ICredentialsProvider credentialsProvider);
    }
}
