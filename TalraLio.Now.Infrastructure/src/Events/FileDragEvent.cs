/*
 * Prism pub/sub event carrying a FileDragAction; the args have a parameterless constructor, so
 * publishers set DragAction after creating them.
 */
using TalraLio.Now.Infrastructure.Helpers;
using TalraLio.Now.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    public class FileDragEventArgs
    {
        public FileDragAction DragAction { get; set; }

        public FileDragEventArgs()
        {
        }
    }

    public class FileDragEvent : PubSubEvent<FileDragEventArgs>
    {
    }
}
