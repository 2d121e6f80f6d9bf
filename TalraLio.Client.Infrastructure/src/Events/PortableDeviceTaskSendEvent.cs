/*
 * Prism event carrying an optional task. The constructor's default parameter lets a payload be
 * built with no argument, which leaves Task null, and only the constructor sets it.
 */
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class PortableDeviceTaskSendEventArgs
    {
        public PortableDeviceTaskSendEventArgs(Task task = null)
        {
            Task = task;
        }

        public Task Task { get; private set; }
    }

    [ExcludeFromCodeCoverage]
    public class PortableDeviceTaskSendEvent : PubSubEvent<PortableDeviceTaskSendEventArgs>
    {

    }
}
