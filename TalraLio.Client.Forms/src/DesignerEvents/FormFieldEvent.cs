/*
 * Prism event carrying one form field; SelectedField can still be replaced after the payload is
 * built.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class FormFieldEventArgs
   {
      public FormFieldEventArgs(IFormField field)
      {
         SelectedField = field;
      }

      public IFormField SelectedField { get; set; }
   }

   public class FormFieldEvent : PubSubEvent<FormFieldEventArgs>
   {
   }
}
