/*
 * Prism pub-sub event whose payload holds one flag, IsExistingTask, set in the constructor.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class NowTaskLoadedEvent : PubSubEvent<NowTaskLoadedEventArgs>
    {
    }

    public class NowTaskLoadedEventArgs
    {
        public NowTaskLoadedEventArgs(bool isExistingTask)
        {
            IsExistingTask = isExistingTask;
        }

        /// <summary>
        /// Get-only, so the flag cannot change after construction.
        /// </summary>
        public bool IsExistingTask { get; }
    }
}
