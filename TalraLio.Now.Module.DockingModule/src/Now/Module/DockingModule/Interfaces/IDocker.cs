/*
 * Positions a dockable window against the edge of a docking region.
 */
using TalraLio.Now.Infrastructure.Interfaces;

namespace TalraLio.Now.Module.DockingModule.Interfaces
{
    public interface IDocker
    {
        void Dock(IDockableWindow window, IDockingRegion region);
    }
}
