/*
 * Data contracts for users and the references around them, for workflows with their steps and step
 * states, and for work types, plus a TaskSession record. The constructors of User, UserBase,
 * WorkData, Workflow and WorkflowStep create empty collections so new objects can be filled
 * without null checks. DataContractSerializer runs no constructors when reading, so a collection
 * missing from a payload arrives as null. Types that implement IExtensibleDataObject keep members
 * they do not declare in ExtensionData and write them back out.
 */
namespace TalraLio.Services.Common.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using TalraLio.Core;
    using TalraLio.Services.Common.Model.v2;

    /// <summary>
    /// Full user contract built on UserBase. The base constructor runs first, so a new User has
    /// UserEmails and the four lists below created and empty.
    /// </summary>
    [DataContract]
    public class User : UserBase
    {
        /// <summary>
        /// Leaving out any of these assignments would leave that property null on new instances and
        /// break callers that add to it directly.
        /// </summary>
        public User()
        {
            Permissions = new List<Permission>();
            LicensedFeatures = new List<LicensedFeature>();
            Relationships = new List<UserRelationship>();
            Accounts = new List<Account>();
        }

        /// <summary>
        /// CompanyId is nullable, so null means no company. DepartmentId is a plain Guid and reads
        /// as Guid.Empty when absent. Nothing here keeps it in step with the Department object on
        /// UserBase.
        /// </summary>
        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }
        
        [DataMember]
        public bool MobileUser { get; set; }

        [DataMember]
        public string Locale { get; set; }


        [DataMember]
        public List<LicensedFeature> LicensedFeatures { get; set; }
        
        [DataMember]
        public List<Permission> Permissions { get; set; }

        [DataMember]
        public List<UserRelationship> Relationships { get; set; }

        [DataMember]
        public List<Account> Accounts { get; set; }

        /// <summary>
        /// Typed as UserStatus here, while UserRef.Status is a plain int.
        /// </summary>
        [DataMember]
        public UserStatus Status { get; set; }

        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        public string Timezone { get; set; }

        [DataMember]
        public UserShift UserShift { get; set; }

        [DataMember]
        public bool IsExternalUser { get; set; }

        [DataMember]
        public Guid? TemplateId { get; set; }
    }

    /// <summary>
    /// Any code that references this type compiles with an obsolete warning. The attribute does not
    /// change serialization, so instances are still written and read with all their members.
    /// </summary>
    [Obsolete("Unused Time Capture feature, empty shell retained for backwards compat.")]
    [DataContract]
    public class UserActivity
    {
        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public Guid UserId
        {
            get;
            set;
        }

        [DataMember]
        public Guid ClientInstanceId
        {
            get;
            set;
        }

        [DataMember]
        public Guid SessionId
        {
            get;
            set;
        }

        [DataMember]
        public int Action
        {
            get;
            set;
        }

        /// <summary>
        /// DateTimeOffset keeps the offset together with the time, unlike the DateTime members on
        /// the file and deadline contracts.
        /// </summary>
        [DataMember]
        public DateTimeOffset ActionDate
        {
            get;
            set;
        }

        [DataMember]
        public Int32 ApplicationId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Identity and naming fields that User inherits. IExtensibleDataObject lets an instance read
    /// from a newer peer carry unknown members through to the next serialization instead of
    /// dropping them.
    /// </summary>
    [DataContract]
    public class UserBase : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Only UserEmails is created here. Department and the string members start as null.
        /// </summary>
        public UserBase()
        {
            UserEmails = new List<string>();
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Initials
        {
            get;
            set;
        }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public Department Department { get; set; }

        [DataMember]
        public Guid? OfficeId
        {
            get;
            set;
        }

        /// <summary>
        /// Declared as ICollection&lt;string&gt;, so callers can add or remove addresses.
        /// UserRef.EmailAddresses, by contrast, exposes only enumeration.
        /// </summary>
        [DataMember]
        public ICollection<string> UserEmails { get; set; }

        /// <summary>
        /// Not a data member itself. The serializer fills it with unrecognised elements on read and
        /// writes them back on write, so copying an object without it loses those members.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract]
    public class UserDelegation
    {
        [DataMember] 
        public Guid UserId { get; set; }

        [DataMember] 
        public string Realm { get; set; }
    }

    /// <summary>
    /// One user's visibility and deletion flags for one department. Timestamp is a byte array that
    /// this class neither creates nor compares, so it leaves exactly as it was set.
    /// </summary>
    [DataContract]
    public class UserDeptPermission : IExtensibleDataObject
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        [DataMember]
        public Boolean Visible { get; set; }

        [DataMember]
        public Boolean Deleted { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Compact user reference. KnownType lets an ExternalUserRef instance travel in any member
    /// declared as UserRef, which the serializer would otherwise reject.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ExternalUserRef))]
    public class UserRef : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        public string Department { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        /// <summary>
        /// Because the setter is private, only UserRef and the serializer can assign Locked.
        /// DataContractSerializer writes through private setters, so the value comes from the
        /// payload and other code can only read it.
        /// </summary>
        [DataMember]
        public bool Locked { get; private set; }

        [DataMember]
        public int Status { get; set; }

        [DataMember]
        public OfficeRef Office { get; set; }

        /// <summary>
        /// Not initialised, so it is null on a new UserRef until it is assigned.
        /// </summary>
        [DataMember]
        public IEnumerable<string> EmailAddresses { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract]
    public class UserRelationship
    {
        [DataMember]
        public Guid UserId { get; set; }
    }

    [DataContract]
    public class WaveFormat
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Int32 Codec { get; set; }
    }

    [DataContract]
    public class WebKey
    {
        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public string Json
        {
            get;
            set;
        }

        [DataMember]
        public bool Active
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Groups workflows and work types. Both are exposed as IEnumerable, so a caller adding items
    /// must assign a new sequence rather than append to the existing one.
    /// </summary>
    [DataContract]
    public class WorkData
    {
        public WorkData()
        {
            Workflows = new Collection<Workflow>();
            WorkTypes = new Collection<WorkType>();
        }

        [DataMember]
        public IEnumerable<Workflow> Workflows
        {
            get;
            set;
        }

        [DataMember]
        public IEnumerable<WorkType> WorkTypes
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Workflow definition with display text, icon id, sort order and its steps. Like UserBase, it
    /// keeps unknown members in ExtensionData across a read and a write.
    /// </summary>
    [DataContract]
    public class Workflow : IModel, IExtensibleDataObject
    {
        public Workflow()
        {
            WorkflowSteps = new List<WorkflowStep>();
        }

        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public Guid IconId
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public string Caption
        {
            get;
            set;
        }

        [DataMember]
        public Int32 SortOrder
        {
            get;
            set;
        }

        [DataMember]
        public IEnumerable<WorkflowStep> WorkflowSteps
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One workflow step holding its states. It does not implement IExtensibleDataObject, so
    /// members unknown to this contract are discarded when a step is read and are missing when it
    /// is written back.
    /// </summary>
    [DataContract]
    public class WorkflowStep : IModel
    {
        public WorkflowStep()
        {
            WorkflowStepStates = new List<WorkflowStepState>();
        }
        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public Guid StepId
        {
            get;
            set;
        }

        [DataMember]
        public bool IsInitial
        {
            get;
            set;
        }

        [DataMember]
        public Int32 Options
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public Guid TextId
        {
            get;
            set;
        }

        [DataMember]
        public Guid TypeId
        {
            get;
            set;
        }

        [DataMember]
        public IEnumerable<WorkflowStepState> WorkflowStepStates
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Links a step id and a property id to a value stored as a string, so callers convert typed
    /// values themselves.
    /// </summary>
    [DataContract]
    public class WorkflowStepPropertyValue : IExtensibleDataObject
    {
        [DataMember]
        public Guid StepId
        {
            get;
            set;
        }

        [DataMember]
        public Guid PropertyId
        {
            get;
            set;
        }

        [DataMember]
        public string Value
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }

    [DataContract]
    public class WorkflowStepRef
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// State within a workflow step. StepId and StateId refer to other records by Guid, not by
    /// object reference.
    /// </summary>
    [DataContract]
    public class WorkflowStepState
    {
        [DataMember]
        public Guid Id
        {
          get;
          set;
        }

        [DataMember]
        public Guid StepId
        {
          get;
          set;
        }

        [DataMember]
        public Guid StateId
        {
          get;
          set;
        }

        /// <summary>
        /// Int16 limits the value to -32768 through 32767, while Workflow.SortOrder is Int32.
        /// Casting a larger Int32 down wraps unless the cast is checked.
        /// </summary>
        [DataMember]
        public Int16 SortOrder
        {
          get;
          set;
        }

        [DataMember]
        public string Name
        {
          get;
          set;
        }

        [DataMember]
        public Guid TextId
        {
          get;
          set;
        }

        [DataMember]
        public Guid TypeId
        {
          get;
          set;
        }

        /// <summary>
        /// Nullable, so a state can name no target step.
        /// </summary>
        [DataMember]
        public Guid? TargetStep
        {
          get;
          set;
        }
    }


    /// <summary>
    /// Work type definition. Priority, workflow and form are each referenced by nullable Guid, and
    /// priority and workflow also by the WorkflowRef and PriorityRef objects, which this class does
    /// not keep in step with the ids. KnownType allows UserFavouriteWorkType instances wherever
    /// WorkType is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(UserFavouriteWorkType))]
    public class WorkType
    {
        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public Guid? PriorityId
        {
            get;
            set;
        }

        [DataMember]
        public Guid? WorkflowId
        {
            get;
            set;
        }

        [DataMember]
        public Guid? FormId
        {
            get;
            set;
        }

        [DataMember]
        public Guid? CurrentFormInstanceId
        {
            get;
            set;
        }

        [DataMember]
        public Int32 Usage
        {
            get;
            set;
        }

        [DataMember]
        public Boolean Disabled
        {
            get;
            set;
        }

        [DataMember]
        public Double EffortMultiplier
        {
            get;
            set;
        }

        [DataMember]
        public Int32 DefaultEffort
        {
            get;
            set;
        }

        [DataMember]
        public Boolean DeadlineManagement
        {
            get;
            set;
        }

        [DataMember]
        public string Filename
        {
            get;
            set;
        }

        /// <summary>
        /// Not initialised in this class, so it is null until it is assigned or deserialized.
        /// </summary>
        [DataMember]
        public List<FormTemplateRef> FormTemplates
        {
            get;
            set;
        }

        [DataMember]
        public Int32 DocumentTypeId
        {
            get;
            set;
        }

        [DataMember]
        public string SaveLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so null, true and false are three distinct values in the payload.
        /// </summary>
        [DataMember]
        public bool? FormTemplatesAvailable
        { get; set; }

        [DataMember]
        public WorkflowRef WorkflowRef
        {
            get;
            set;
        }

        [DataMember]
        public PriorityRef PriorityRef
        {
            get;
            set;
        }

        /// <summary>
        /// IgnoreDataMember excludes FormName from the contract. It is never sent and is null after
        /// deserialization, so it must be filled locally after a WorkType is received.
        /// </summary>
        [IgnoreDataMember]
        public string FormName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Keyword strings for one work type, identified by WorkTypeId. The sequence is null unless it
    /// is set.
    /// </summary>
    [DataContract]
    public class KeywordsForWorkType
    {
        [DataMember]
        public Guid WorkTypeId
        {
            get;
            set;
        }

        [DataMember]
        public IEnumerable<string> Keywords
        {
            get;
            set;
        }
    }

    [DataContract]
    public class WorkTypeRef
    {
        [DataMember]
        public Guid Id
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Unlike every other type in this file, it carries no DataContract or DataMember attributes.
    /// Each member is a plain auto-property whose only default is that of its type.
    /// </summary>
    public class TaskSession
    {
        public Guid Id
        {
            get;
            set;
        }

        public Guid? ParentId
        {
            get;
            set;
        }

        public Guid? CompanyId
        {
            get;
            set;
        }

        public Guid TaskId
        {
            get;
            set;
        }

        public Guid LocationId
        {
            get;
            set;
        }

        public Guid AuthorId
        {
            get;
            set;
        }

        public Guid CreatedBy
        {
            get;
            set;
        }

        public Int32 TaskVersion
        {
            get;
            set;
        }

        public Int32 Action
        {
            get;
            set;
        }

        public Int32? Order
        {
            get;
            set;
        }

        public Int32 Status
        {
            get;
            set;
        }

        public Int32 FailedCommitCount
        {
            get;
            set;
        }

        /// <summary>
        /// IsCancellationRequested and CancellationRequestedBy are set independently. Nothing here
        /// makes sure the requester id is present when the flag is true or cleared when it is
        /// false.
        /// </summary>
        public Boolean IsCancellationRequested
        {
            get;
            set;
        }

        public Guid? CancellationRequestedBy
        {
            get;
            set;
        }
    }
}
