/*
 * Prism pub-sub event with an empty payload, so publishing OnCollectionChange is itself the
 * signal.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.PubSubEvents;


namespace TalraLio.Client.Forms.DesignerEvents
{
   public class CollectionChangedEvent
   {
   }

   public class OnCollectionChange : PubSubEvent<CollectionChangedEvent>
   {
   }
}
