/*
 * Flat record of task-session fields. Its properties carry no DataMember, so DataContract
 * serialization sends none of them.
 */
using System;
using System.Runtime.Serialization;
 
namespace TalraLio.Services.Common.Model.Search
{
   [DataContract]
   public class TaskSessionSearch
   {
      public Guid TaskId { get; set; }

      public int Action { get; set; }

      public int Status { get; set; }

      public Guid? CompanyId { get; set; }

      public byte[] Timestamp { get; set; }

      public Guid Id { get; set; }
   }
}
