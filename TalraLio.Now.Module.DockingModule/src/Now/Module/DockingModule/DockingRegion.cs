/*
 * Rectangle in screen coordinates tagged with an edge behaviour; Docker and DockingDetector read
 * its four bounds.
 */
using TalraLio.Now.Module.DockingModule.Interfaces;

namespace TalraLio.Now.Module.DockingModule
{
    public class DockingRegion : IDockingRegion
    {
        public DockingBehaviour Behaviour { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Bottom { get; set; }

        public double Right { get; set; }
    }
}
