/*
 * Holds the shared region name strings for the NOW attachments and right-content regions.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public static class NowRegionNames
    {
        public static string AttachmentsRegion = "AttachmentsRegionNow";
        public static string RightContentRegion = "NowRightContentRegion";
    }
}
