/*
 * Region names for Prism, held as public static string fields so code that registers and looks up
 * regions uses the same text.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Now.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public static class RegionNames
    {
        public static string PebbleRegion = "Pebble";
        public static string SystemTrayRegion = "SysContexMenu";
        public static string ToastNotificationRegion = "ToastNotification";
        public static string ProfilingFormRegion = "NowProfilingForm";
    }
}
