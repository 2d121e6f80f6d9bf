/*
 * Prism event with an empty SearchEventArgs payload, signalling without carrying any data.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class SearchEventArgs
    {
        public SearchEventArgs()
        {
        }
    }

    public class SearchEvent : PubSubEvent<SearchEventArgs>
    {
    }
}
