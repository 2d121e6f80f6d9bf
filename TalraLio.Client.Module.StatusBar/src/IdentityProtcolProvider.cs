/*
 * Holds the login's identity protocol; StatusBarModule sets it on each login.
 */
using TalraLio.Core;

namespace TalraLio.Client.Module.StatusBar;

internal class IdentityProtcolProvider : IIdentityProtocolProvider
{
    public IdentityProtocol Protocol { get; set; }
}
