/*
 * Prism event whose payload class is empty, so subscribers learn only that it was published.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class OptionDataErrorInfoEvent : PubSubEvent<OptionDataErrorInfoEventArgs>
   {
   }

   public class OptionDataErrorInfoEventArgs
   {
   }
}
