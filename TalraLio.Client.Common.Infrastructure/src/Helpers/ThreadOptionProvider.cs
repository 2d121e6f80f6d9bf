using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Provides thread options for the event pub sub combos.
    /// This is designed to allow the interface to be replaced with
    /// an appropriate (well thought out and designed) background synchronisation method.
    /// </summary>
    public class ThreadOptionProvider : IThreadOptionProvider
    {
        /// <summary>
        /// For user interface event handling.
        /// </summary>
        public ThreadOption UserInterface
        {
            get
            {
                // Handlers subscribed with this option are dispatched to the UI thread, so they
                // can touch bound objects.
                return ThreadOption.UIThread;
            }
        }

        /// <summary>
        /// For publisher event handling.
        /// </summary>
        public ThreadOption Publisher
        {
            get
            {
                // Handlers run synchronously on whichever thread publishes the event.
                return ThreadOption.PublisherThread;
            }
        }

        /// <summary>
        /// For background event handling.
        /// </summary>
        public ThreadOption Background
        {
            get
            {
                // Handlers run on a background thread, separate from the publisher.
                return ThreadOption.BackgroundThread;
            }
        }
    }
}
