/*
 * Holds one work-type mapping-type name, the text EmailAddress.
 */
namespace TalraLio.Services.Common.Model.Search
{
   public static class WorkTypeMappingTypes
   {
      public static string EmailAddress
      {
         get { return "EmailAddress"; }
      }
   }
}
