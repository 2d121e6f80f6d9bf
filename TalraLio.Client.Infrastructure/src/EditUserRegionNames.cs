/*
 * Holds the region name strings for the edit-user screen's navigation, header and content regions.
 */
namespace TalraLio.Client.Infrastructure
{
    public static class EditUserRegionNames
    {
        public static string NavigationRegion = "EditUserNavigationRegion";
        public static string HeaderRegion = "EditUserHeaderRegion";
        public static string ContentRegion = "EditUserContentRegion";
    }
}
