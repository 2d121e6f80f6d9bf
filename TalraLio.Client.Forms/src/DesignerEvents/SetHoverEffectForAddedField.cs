/*
 * Prism event whose payload carries one single-value control field, passed in at construction and
 * replaceable through its setter.
 */
using TalraLio.Client.Forms.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class SetHoverEffectForAddedFieldEvent : PubSubEvent<SetHoverEffectForAddedField>
   { }
   public class SetHoverEffectForAddedField
   {
      public SetHoverEffectForAddedField(ISingleValueControlField selectedItem)
      {
         SelectedItem = selectedItem;
      }

      public ISingleValueControlField SelectedItem { get; set; }
   }
}
