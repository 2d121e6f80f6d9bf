/*
 * Reacts to each DockableWindowMovedEvent by testing the moved window against every current
 * docking region and docking it. Initialise must run before any move is handled: it subscribes and
 * sets the provider's margin to 50, which rebuilds the regions.
 */
using TalraLio.Now.Infrastructure.Events;
using TalraLio.Now.Module.DockingModule.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Module.DockingModule
{
    public class DockingWindowListener : IDockingWindowListener
    {
        private readonly IDockingRegionProvider _regionProvider;
        private readonly IDockingDetector _dockingDetector;
        private readonly IDocker _docker;
        private readonly IEventAggregator _eventAggregator;

        public DockingWindowListener(IDockingRegionProvider regionProvider, IDockingDetector dockingDetector, IDocker docker, IEventAggregator eventAggregator)
        {
            _regionProvider = regionProvider;
            _dockingDetector = dockingDetector;
            _docker = docker;
            _eventAggregator = eventAggregator;
        }

        public void Initialise()
        {
            // Subscribed with Prism's default thread option, so the handler runs on the
            // publisher's thread.
            _eventAggregator.GetEvent<DockableWindowMovedEvent>().Subscribe(DockingWindowMoved);
            _regionProvider.SetMargin(50);
        }

        public void DockingWindowMoved(DockableWindowMovedArgs dockableWindow)
        {
            DockingRegion adjustmentRegion = null;

            // A full match docks at once and ends the scan; otherwise the first region in list
            // order with a tolerance match is used, and with neither the window stays where it is.
            foreach (DockingRegion region in _regionProvider.DockingRegions)
            {
                DockMatch match = _dockingDetector.IsDockingWindowInDockingRegion(dockableWindow.Target, region);

                if (match == DockMatch.FullMatch)
                {
                    _docker.Dock(dockableWindow.Target, region);
                    return;
                }

                if (match == DockMatch.ToleranceMatch && adjustmentRegion == null)
                {
                    adjustmentRegion = region;
                }
            }

            if (adjustmentRegion != null)
            {
                _docker.Dock(dockableWindow.Target, adjustmentRegion);
            }
        }
    }
}
