/*
 * Work-type search record. Without DataMember attributes, none of its properties are serialized
 * under DataContract.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
   [DataContract]
   public class WorkTypeSearch
   {
      public Guid Id { get; set; }

      public Guid UserId { get; set; }

      public int Usage { get; set; }

      public string Name { get; set; }

      public string Description { get; set; }
   }
}
