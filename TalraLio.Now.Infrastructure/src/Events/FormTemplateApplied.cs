/*
 * Prism pub/sub event whose payload is a FormTemplateRef model.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Model;

namespace TalraLio.Now.Infrastructure.Events
{
    public class FormTemplateApplied : PubSubEvent<FormTemplateRef>
    {
    }
}
