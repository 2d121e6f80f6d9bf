/*
 * Prism pub-sub event with an empty payload class; publishing it carries no data.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class LoggedInEventRightsFailedArgs
    {
    }

    public class LoggedInEventRightsFailed : PubSubEvent<LoggedInEventRightsFailedArgs>
    {
    }
}
