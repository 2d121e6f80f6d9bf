/*
 * Prism pub-sub event whose arguments carry a single State value from the infrastructure states
 * namespace, with no logic of its own.
 */
using TalraLio.Client.Infrastructure.States;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.PrismEvents
{
    public class AudioStateChangedEvent : PubSubEvent<AudioStateChangedEventArgs>
    {
         
    }

    public class AudioStateChangedEventArgs
    {
        public State State { get; set; }        
    }
}
