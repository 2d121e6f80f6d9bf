/*
 * Prism pub-sub event asking for a password; VoiceTaskPasswordHelper subscribes and prompts the
 * user.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class PasswordRequiredForSplitEvent : PubSubEvent<PasswordRequiredForSplitEventArgs>
    {}
}
