/*
 * Contract for attaching handlers to a command wrapper and detaching them again.
 */
using TalraLio.Client.Audio.Wrappers;

namespace TalraLio.Client.Audio.Interfaces
{
    internal interface IEventsSubscription
    {
        void Subscribe(IBHCommandWrapper command);

        void Unsubscribe(IBHCommandWrapper command);
    }
}
