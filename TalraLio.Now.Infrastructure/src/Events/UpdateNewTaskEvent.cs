/*
 * Prism pub/sub event whose args hold a settable Task model from the client API, null until a
 * publisher assigns it.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Model;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Now.Infrastructure.Events
{
    public class UpdateNewTaskEventArgs
    {
        public Task Task { get; set; }
    }

    public class UpdateNewTaskEvent : PubSubEvent<UpdateNewTaskEventArgs>
    {
    }
}
