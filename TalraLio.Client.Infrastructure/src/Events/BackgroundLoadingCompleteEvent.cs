/*
 * Prism event whose payload records whether background loading succeeded. Success has a private
 * setter that only the constructor assigns.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class BackgroundLoadingCompleteEvent : PubSubEvent<BackgroundLoadingCompleteEventArgs>
    {
    }

    public class BackgroundLoadingCompleteEventArgs
    {
        public BackgroundLoadingCompleteEventArgs(bool successful)
        {
            Success = successful;
        }

        public bool Success { get; private set; }
    }
}
