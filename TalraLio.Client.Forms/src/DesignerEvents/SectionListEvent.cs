/*
 * Prism event whose payload carries a section designer view model, given at construction and
 * replaceable through its setter.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class SectionListEvent : PubSubEvent<SectionListEventArg>
   {
   }

   public class SectionListEventArg
   {
      public SectionListEventArg(SectionDesignerViewModel viewModel)
      {
         ViewModel = viewModel;
      }

      public SectionDesignerViewModel ViewModel { get; set; }
   }
}
