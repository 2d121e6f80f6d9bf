/*
 * Prism pub-sub event OnDragDropComplete, whose DeleteDummyFieldEvent payload carries no data.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.PubSubEvents;


namespace TalraLio.Client.Forms.DesignerEvents
{
   public class DeleteDummyFieldEvent
   {
   }

   public class OnDragDropComplete : PubSubEvent<DeleteDummyFieldEvent>
   {
   }
}
