/*
 * Holds the single workflow mapping-type name, the text Inbox.
 */
namespace TalraLio.Services.Common.Model.Search
{
   public static class WorkflowMappingTypes
   {
      public static string Inbox
      {
         get { return "Inbox"; }
      }
   }
}
