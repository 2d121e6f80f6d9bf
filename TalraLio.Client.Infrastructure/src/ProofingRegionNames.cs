/*
 * Holds the region names for the proofing screen's controller and title regions, plus the proofing
 * view name.
 */
namespace TalraLio.Client.Infrastructure
{
    public  class ProofingRegionNames
    {
        public static string ControllerRegion = "ProofingControllerRegion";
        public static string TitleRegion = "ProofingTitleRegion";
    }
    
    public static class ProofingViewNames
    {
        public static string ProofingView = "ProofingView";
    }
    
}
