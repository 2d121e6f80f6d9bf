/*
 * Prism pub-sub event that carries a WorkTypeFormFieldOption as its payload.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Forms.Events
{
    public class WorkTypeChangedEvent : PubSubEvent<WorkTypeFormFieldOption>
    {

    }
}
