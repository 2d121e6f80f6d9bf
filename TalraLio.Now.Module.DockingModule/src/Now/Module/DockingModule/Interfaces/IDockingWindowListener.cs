/*
 * Handles dockable-window move notifications once Initialise has been called.
 */
using TalraLio.Now.Infrastructure.Events;

namespace TalraLio.Now.Module.DockingModule.Interfaces
{
    public interface IDockingWindowListener
    {
        void DockingWindowMoved(DockableWindowMovedArgs dockableWindow);

        void Initialise();
    }
}
