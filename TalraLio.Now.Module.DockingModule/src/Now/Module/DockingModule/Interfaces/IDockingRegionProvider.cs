/*
 * Supplies the list of docking regions, with calls to rebuild it or change its margin.
 */
using System.Collections.Generic;

namespace TalraLio.Now.Module.DockingModule.Interfaces
{
    public interface IDockingRegionProvider
    {
        void SetMargin(int margin);

        List<DockingRegion> DockingRegions { get; }

        void Initialise();
    }
}
