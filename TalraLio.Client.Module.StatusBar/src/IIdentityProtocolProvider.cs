/*
 * Gives read-only access to the identity protocol recorded at login.
 */
using TalraLio.Core;

namespace TalraLio.Client.Module.StatusBar;

public interface IIdentityProtocolProvider
{
    IdentityProtocol Protocol { get; }
}
