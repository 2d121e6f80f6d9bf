
/*
 * Field-name strings for user searches; each getter returns its own property name as text. Because
 * they are properties rather than const fields, the values are read at run time instead of being
 * copied into calling assemblies at compile time.
 */
namespace TalraLio.Services.Common.Model.Search
{
   public static class UserFields
   {
      public static string Id
      {
         get { return "Id"; }
      }

      public static string DisplayName
      {
         get { return "DisplayName"; }
      }

      public static string UserType
      {
         get { return "UserType"; }
      }

      public static string ExternalId
      {
         get { return "ExternalId"; }
      }

      public static string EmailAddress
      {
         get { return "EmailAddress"; }
      }

      public static string CompanyId
      {
         get { return "CompanyId"; }
      }

      public static string UserRole
      {
         get { return "UserRole"; }
      }

      public static string AssistantId
      {
         get { return "AssistantId"; }
      }

      public static string State
      {
         get { return "State"; }
      }
   }
}
