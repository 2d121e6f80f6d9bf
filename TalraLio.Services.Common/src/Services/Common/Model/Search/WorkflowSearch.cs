/*
 * Workflow search record with id, author, name and optional company. Its properties lack
 * DataMember, so DataContract serialization skips them.
 */
using System;
using System.Runtime.Serialization;
 
namespace TalraLio.Services.Common.Model.Search
{
   [DataContract]
   public class WorkflowSearch
   {
      public Guid Id { get; set; }

      public Guid AuthorId { get; set; }

      public string Name { get; set; }

      public Guid? CompanyId { get; set; }
   }
}
