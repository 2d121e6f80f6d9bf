/*
 * Holds the region name strings for the recorder shell and its bars, panels, tabs, mini player and
 * attachments areas.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public static class RecorderRegionNames
    {
        public static string RecorderShellRegion = "RecorderShellRegion";

        public static string TopBarRegion = "RecorderTopBarRegion";

        public static string LeftContentRegion = "RecorderLeftContentRegion";

        public static string ContentRegion = "RecorderContentRegion";

        public static string RightContentRegion = "RecorderRightContentRegion";

        public static string BottomTabRegion = "RecorderBottomTabRegion";

        /// <summary>
        /// Its value is RecorderProfilingContentRegion, so it is a different region from
        /// RegionNames.ProfilingContentRegion, whose value is ProfilingContentRegion.
        /// </summary>
        public static string ProfilingContentRegion = "RecorderProfilingContentRegion";

        public static string RecorderTabRegion = "RecorderTabRegion";

        public static string ControllerRegion = "RecorderControllerRegion";

        /// <summary>
        /// From here down the values have no Recorder prefix. For example, TitleRegion below is the
        /// plain string TitleRegion, which differs from the proofing and split title values because
        /// those carry their own prefixes.
        /// </summary>
        public static string MiniPlayerTaskSummaryRegion = "MiniPlayerTaskSummaryRegion";

        public static string AttachmentsRegion = "AttachmentsRegion";

        public static string AttachmentsToolbarRegion = "AttachmentsToolbarRegion";

        public static string ExtendedToolBarRegion = "ExtendedToolBarRegion";

        public static string MiniPlayerProfilingRegion = "MiniPlayerProfilingRegion";
        
        public static string TitleRegion = "TitleRegion";

        public static string ProfilingTitleRegion = "ProfilingTitleRegion";
       
    }
}
