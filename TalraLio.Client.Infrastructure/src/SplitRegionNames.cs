/*
 * Holds the split screen's title and controller region names, and SplitViewNames holds the split
 * view's name.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public static class SplitRegionNames
    {
        public static string TitleRegion = "SplitTitleRegion";

        public static string ControllerRegion = "SplitControllerRegion";
        
       
    }
	[ExcludeFromCodeCoverage]
    public static class SplitViewNames
    {
        public static string SplitView = "SplitView";
    }
}
