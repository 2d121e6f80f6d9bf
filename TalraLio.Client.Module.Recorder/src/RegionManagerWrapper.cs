/*
 * Forwards to Prism's static RegionManager behind an interface. SetRegionManager casts its target
 * to DependencyObject and throws InvalidCastException for any other object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using TalraLio.Client.Common.UI.Interfaces;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder
{
    [ExcludeFromCodeCoverage]
    internal class RegionManagerWrapper : IRegionManagerWrapper
    {
        public void SetRegionManager(IDependencyObject target, IRegionManager value)
        {
            RegionManager.SetRegionManager((DependencyObject)target, value);
        }

        public void UpdateRegions()
        {
            RegionManager.UpdateRegions();
        }
    }
}
