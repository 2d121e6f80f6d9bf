using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event indicating the Option of playing back audio has been toggled
    /// </summary>
    public class AudioPreferencesEvent : PubSubEvent<bool>
    {
    }
}
