/*
 * Prism event with an empty payload, so publishing it is the whole message.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class SectionEnableButtonEvent : PubSubEvent<SectionEnableButtonEventargs>
   {
   }

   public class SectionEnableButtonEventargs
   {
   }
}
