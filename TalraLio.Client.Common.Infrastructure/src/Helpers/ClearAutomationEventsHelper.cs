namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Whether windows clear their UI automation events (on by default; the recorder shell turns
    /// it off by an application setting).
    /// </summary>
    public static class ClearAutomationEventsHelper
    {
        public static bool IsEnabled { get; set; } = true;
    }
}
