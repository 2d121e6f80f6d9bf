using TalraLio.Client.Common.UI.Interfaces;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder
{
    /// <summary>
    /// A service which can wrap a static call to a manage regions within the application.
    /// </summary>
    internal interface IRegionManagerWrapper
    {
        /// <summary>
        /// Sets the region manager to be used in relation to a specific target.
        /// </summary>
        /// <param name="target">The target the region manager is used in relation to.</param>
        /// <param name="regionManager">The region manager.</param>
        void SetRegionManager(IDependencyObject target, IRegionManager regionManager);
        
        /// <summary>
        /// Re-evaluates the regions that are marked as dependent and updates them.
        /// </summary>
        void UpdateRegions();
    }
}
