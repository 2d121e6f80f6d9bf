/*
 * Carries one task's search result as a flat set of auto-properties with no logic, so each value
 * is whatever the filler assigns and nothing is checked or derived. Ids, names, dates and ints sit
 * side by side, and names such as LockedByName and AuthorName are stored next to their ids.
 */
using System;
using System.Runtime.Serialization;
 
namespace TalraLio.Services.Common.Model.Search
{
   /// <summary>
   /// Flat search row for a task. Under [DataContract], DataContractSerializer writes only members
   /// marked [DataMember], and every property here is marked.
   /// </summary>
   [DataContract]
   public class TaskSearch
   {
      /// <summary>
      /// Id is a Guid while DbId is a separate int; both are carried, and nothing here ties one to
      /// the other.
      /// </summary>
      [DataMember]
      public Guid Id { get; set; }

      [DataMember]
      public int DbId { get; set; }

      [DataMember]
      public string Title { get; set; }

      [DataMember]
      public string ExternalRefId { get; set; }

      [DataMember]
      public string ExternalRefCorrelationId { get; set; }

      [DataMember]
      public string ExternalRefDestId { get; set; }

      /// <summary>
      /// ExternalRefType and ExternalRefState are plain ints, so any int value round-trips; no
      /// range is checked here.
      /// </summary>
      [DataMember]
      public int ExternalRefType { get; set; }

      [DataMember]
      public int ExternalRefState { get; set; }

      [DataMember]
      public string ExternalRefDestIdPending { get; set; }

      [DataMember]
      public string ExternalRefDestIdDownloaded { get; set; }

      /// <summary>
      /// Nullable members like this may be absent; non-nullable Guid and DateTime members hold
      /// their type's default when unset.
      /// </summary>
      [DataMember]
      public Guid? LockedById { get; set; }

      [DataMember]
      public string LockedByName { get; set; }

      [DataMember]
      public Guid StateId { get; set; }

      [DataMember]
      public Guid WorkflowStepTypeId { get; set; }

      [DataMember]
      public Guid? CompanyId { get; set; }

      [DataMember]
      public Guid FolderId { get; set; }

      /// <summary>
      /// Created is non-nullable, so an unset value is written as DateTime.MinValue, while
      /// Completed and RequiredBy can be null.
      /// </summary>
      [DataMember]
      public DateTime Created { get; set; }
      
      [DataMember]
      public DateTime? Completed { get; set; }

      [DataMember]
      public DateTime? RequiredBy { get; set; }

      /// <summary>
      /// DateTimeOffset keeps its UTC offset through serialization, unlike the DateTime members,
      /// whose Kind decides how they are written.
      /// </summary>
      [DataMember]
      public DateTimeOffset? ClientSentDate { get; set; }

      [DataMember]
      public string TaskIdentifier { get; set; }

      [DataMember]
      public string ClientName { get; set; }

      [DataMember]
      public string MatterName { get; set; }

      [DataMember]
      public int TaskType { get; set; }

      [DataMember]
      public Guid PriorityId { get; set; }

      [DataMember]
      public Guid WorkflowId { get; set; }

      [DataMember]
      public Guid? Author { get; set; }

      [DataMember]
      public string AuthorName { get; set; }

      [DataMember]
      public Guid? SubmittedBy { get; set; }

      [DataMember]
      public string SubmittedByName { get; set; }

      [DataMember]
      public Guid? CompletedByUserId { get; set; }

      [DataMember]
      public string CompletedByName { get; set; }

      [DataMember]
      public bool HasAttachments { get; set; }

      [DataMember]
      public int Length { get; set; }

      [DataMember]
      public Guid? GroupTaskId { get; set; }

      /// <summary>
      /// A byte array, so == and Equals compare references, not contents.
      /// </summary>
      [DataMember]
      public byte[] TimeStamp { get; set; }

      /// <summary>
      /// When unset this holds Guid.Empty, unlike GroupTaskId, which can be null, so callers must
      /// test for Guid.Empty here.
      /// </summary>
      [DataMember]
      public Guid RelatedTaskId { get; set; }

      [DataMember]
      public int RelationshipType { get; set; }
   }
}
