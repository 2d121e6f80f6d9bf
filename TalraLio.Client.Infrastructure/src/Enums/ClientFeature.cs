using TalraLio.Client.Common.Infrastructure.Events;

namespace TalraLio.Client.Infrastructure.Enums
{
    /// <summary>
    /// Client features by the flag of DisableClientFeatureEvent that switches them off: both
    /// new-task buttons go with creating tasks (DisableFeatureFlags.Task), which a device sync
    /// disables and an export leaves on.
    /// </summary>
    public static class ClientFeature
    {
        public const DisableFeatureFlags VoiceTaskNewButton = DisableFeatureFlags.Task;

        public const DisableFeatureFlags NowBackgroundButton = DisableFeatureFlags.Task;
    }
}
