/*
 * User search record with ids, names, email and int-coded type, role and state. As with the other
 * search records, no property has DataMember, so DataContract serialization leaves all of them
 * out.
 */
using System;
using System.Runtime.Serialization;
 
namespace TalraLio.Services.Common.Model.Search
{
   [DataContract]
   public class UserSearch
   {
      public Guid Id { get; set; }

      public Guid? CompanyId { get; set; }

      public Guid? ExternalId { get; set; }

      public string DisplayName { get; set; }

      public string FirstName { get; set; }

      public string LastName { get; set; }

      public string EmailAddress { get; set; }

      public int UserType { get; set; }

      public int UserRole { get; set; }

      public Guid AssistantId { get; set; }

      public int State { get; set; }

      public string Principal { get; set; }

      public string ProvisioningExternalId { get; set; }
   }
}
