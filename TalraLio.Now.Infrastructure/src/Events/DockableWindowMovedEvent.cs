/*
 * Prism pub/sub event whose args wrap an IDockableWindow; the target is set once in the
 * constructor and is read-only to subscribers afterwards.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Now.Infrastructure.Interfaces;

namespace TalraLio.Now.Infrastructure.Events
{
    public class DockableWindowMovedArgs
    {
        public DockableWindowMovedArgs(IDockableWindow target)
        {
            Target = target;
        }

        public IDockableWindow Target { get; private set; }
    }

    public class DockableWindowMovedEvent : PubSubEvent<DockableWindowMovedArgs>
    {
    }
}
