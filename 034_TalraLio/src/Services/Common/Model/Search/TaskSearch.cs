using System;
using System.Runtime.Serialization;
 
namespace TalraLio.Services.Common.Model.Search
{
   /// <summary>
   /// Flat search row for a task. Under [DataContract], DataContractSerializer writes only members
   /// marked [DataMember], and none here are marked.
   /// </summary>
   [DataContract]
   public class TaskSearch
   {
      public Guid Id { get; set; }

      public int DbId { get; set; }

      public string Title { get; set; }

      public string ExternalRefId { get; set; }

      public string ExternalRefCorrelationId { get; set; }

      public string ExternalRefDestId { get; set; }

      public int ExternalRefType { get; set; }

      public int ExternalRefState { get; set; }

      public string ExternalRefDestIdPending { get; set; }

      public string ExternalRefDestIdDownloaded { get; set; }

      /// <summary>
      /// Nullable members like this may be absent; non-nullable Guid and DateTime members hold
      /// their type's default when unset.
      /// </summary>
      public Guid? LockedById { get; set; }

      public string LockedByName { get; set; }

      public Guid StateId { get; set; }

      public Guid WorkflowStepTypeId { get; set; }

      public Guid? CompanyId { get; set; }

      public Guid FolderId { get; set; }

      public DateTime Created { get; set; }
      
      public DateTime? Completed { get; set; }

      public DateTime? RequiredBy { get; set; }

      public DateTimeOffset? ClientSentDate { get; set; }

      public string TaskIdentifier { get; set; }

      public string ClientName { get; set; }

      public string MatterName { get; set; }

      public int TaskType { get; set; }

      public Guid PriorityId { get; set; }

      public Guid WorkflowId { get; set; }

      public Guid? Author { get; set; }

      public string AuthorName { get; set; }

      public Guid? SubmittedBy { get; set; }

      public string SubmittedByName { get; set; }

      public Guid? CompletedByUserId { get; set; }

      public string CompletedByName { get; set; }

      public bool HasAttachments { get; set; }

      public int Length { get; set; }

      public Guid? GroupTaskId { get; set; }

      /// <summary>
      /// A byte array, so == and Equals compare references, not contents.
      /// </summary>
      public byte[] TimeStamp { get; set; }

      public Guid RelatedTaskId { get; set; }

      public int RelationshipType { get; set; }
   }
}
