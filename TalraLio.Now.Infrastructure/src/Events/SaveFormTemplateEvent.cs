/*
 * Prism pub/sub event whose args hold only FormTemplateName, null unless the publisher sets it.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    public class SaveFormTemplateEvent : PubSubEvent<SaveFormTemplateEventArgs>
    {
    }

    public class SaveFormTemplateEventArgs
    {
        public string FormTemplateName { get; set; }
    }
}
