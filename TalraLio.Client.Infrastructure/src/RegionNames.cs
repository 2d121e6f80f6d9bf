/*
 * Holds the shell-wide region names for the menu, toolbars, navigation, content, capacity manager
 * navigation, graphs and token regions.
 */
namespace TalraLio.Client.Infrastructure
{
    public static class RegionNames
    {
        public static string MenuRegion = "MenuRegion";
        public static string ToolBarRegion = "ToolBarRegion";
        public static string FullToolBarRegion = "FullToolBarRegion";
        public static string NavigationBarRegion = "NavigationBarRegion";
        public static string ContentRegion = "ContentRegion";
        public static string ProfilingContentRegion = "ProfilingContentRegion";
        public static string CapacityManagerNavigationRegion = "CapacityManagerNavigationRegion";
        public static string FullScreenChartRegion = "FullScreenChartRegion";
        public static string GraphsRegion = "GraphsRegion";
        /// <summary>
        /// These three field names differ from their values; for example, DualGraphRegionTop holds
        /// the string GraphRegionTop. Code or markup that names the region by a literal string must
        /// use the value.
        /// </summary>
        public static string DualGraphRegionTop = "GraphRegionTop";
        public static string SingleGraphRegionBottomLeft = "GraphRegionBottomLeft";
        public static string SingleGraphRegionBottomRight = "GraphRegionBottomRight";
        public static string TokenRegion = "TokenRegion";
    }
}
