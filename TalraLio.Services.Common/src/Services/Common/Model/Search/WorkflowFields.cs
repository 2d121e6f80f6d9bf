
/*
 * Workflow field names for search expressions. Each read-only property returns its own name as a
 * string, evaluated at run time rather than compiled into callers.
 */
namespace TalraLio.Services.Common.Model.Search
{
   public static class WorkflowFields
   {
      public static string Id
      {
         get { return "Id"; }
      }

      public static string AuthorId
      {
         get { return "AuthorId"; }
      }

      public static string Name
      {
         get { return "Name"; }
      }

      public static string CompanyId
      {
         get { return "CompanyId"; }
      }
   }
}
