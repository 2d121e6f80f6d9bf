using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TalraLio.Core.WCF.DataTypes.Workflow;
using System.Linq;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Model;

namespace TalraLio.Core
{
    /// <summary>
    /// This class represents the full information required to create and update a workflow.
    /// </summary>
    [DataContract]
    public class WorkflowDataEx
    {
        ///<summary>
        ///The Guid of the workflow.
        ///</summary>
        [DataMember]
        public Guid guid;
        ///<summary>
        ///The display name of the workflow.
        ///</summary>
        [DataMember]
        public string name;
        ///<summary>
        ///The description of the workflow.
        ///</summary>
        [DataMember]
        public string description;
        ///<summary>
        ///The caption of the workflow
        ///</summary>
        [DataMember]
        public string caption;
        ///<summary>
        ///The sort order of the workflow
        ///</summary>
        [DataMember]
        public int sortorder;
        ///<summary>
        ///The Guid of the icon that represents the workflow.
        ///</summary>
        [DataMember]
        public Guid iconGuid;
        ///<summary>
        ///The folders that the workflow is available in.
        ///</summary>
        [DataMember]
        public List<GroupDataEx> groups;
        ///<summary>
        ///Whether the workflow escilates.
        ///</summary>
        [DataMember]
        public bool escalates;
        ///<summary>
        ///The workflow to escilate to.
        ///</summary>
        [DataMember]
        public Guid escalateTo;
        ///<summary>
        ///The time to wait before escilating.
        ///</summary>
        [DataMember]
        public DateTime escalationTime;
        ///<summary>
        ///Whether to escilate on weekends.
        ///</summary>
        [DataMember]
        public bool escalateOnWeekends;
        
        ///<summary>
        ///How often to recalculate the escilation alert.
        ///</summary>
        [DataMember]
        public int escalateAlertPeriodMinutes;
        ///<summary>
        ///Corresponds to a Warning tag.
        ///</summary>
        [DataMember]
        public bool notifyEscalateOccurred;
        ///<summary>
        ///The steps of the workflow.
        ///</summary>
        [DataMember]
        public List<WorkflowStep> steps;
    }
   /// <summary>
    /// This class represents the properties required when creating or updating a workflow step
    /// </summary>
   [DataContract]
   public class WorkflowStep
   {
       /// <summary>
       /// Collections start empty so callers can add without null checks; a deserialized instance
       /// may still carry null if the sender sent null.
       /// </summary>
       public WorkflowStep()
       {
           Options = new List<WorkflowStepOption>();
           OptionRules = new List<WorkflowStepOptionRule>();
           StepProperties = new Dictionary<Guid, ExtendedPropertyValue>();
       }

       ///<summary>
       ///The Guid of the workflow step.
       ///</summary>
       [DataMember]
       public Guid StepGuid;
       ///<summary>
       ///The Name of the workflow step
       ///</summary>
       [DataMember]
       public string Name;
       ///<summary>
       ///The Options of the workflow step
       ///</summary>
       [DataMember]
       public List<WorkflowStepOption> Options;
       ///<summary>
       ///The option rules of the workflow step.
       ///</summary>
       [DataMember]
       public List<WorkflowStepOptionRule> OptionRules;
       ///<summary>
       ///The destination of the workflow step.
       ///</summary>
       [DataMember]
       public FolderDataEx Destination;
       ///<summary>
       ///The default text for the workflow step.
       ///</summary>
       [DataMember]
       public Guid TextIdentifier;
       ///<summary>
       ///Shows whether it is an inital step.
       ///</summary>
       [DataMember]
       public bool IsInitialStep;
       ///<summary>
       ///The Options that are available when in the workflow step.
       ///</summary>
       [DataMember]
       public StepOptions StepOptions;
       ///<summary>
       ///The Guid of the step type.
       ///</summary>
       [DataMember]
       public Guid StepType;
       ///<summary>
       ///The external references guid.
       ///</summary>
       [DataMember]
       public Guid? FragmentInstance;

       /// <summary>
       /// Extra settings keyed by the property guid of the step type's ExtendedProperty list.
       /// </summary>
       [DataMember]
       public Dictionary<Guid, ExtendedPropertyValue> StepProperties;
   }
   /// <summary>
    /// This class represents the properties required when creating or updating a Workflow Step Option.
    /// </summary>
   [DataContract]
   public class WorkflowStepOption
   {
       /// <summary>
       /// Whether the activity maps to the Completed Status
       /// </summary>
       /// <returns></returns>
       public bool HasCompleteOptionGuid()
       {
           // An option counts as completing only when its guid equals the Complete dictation state
           // guid, not by its option type.
           return OptionGuid == PelriRo.DictationState.Complete;
       }

       ///<summary>
       ///The Guid of the step option.
       ///</summary>
       [DataMember]
       public Guid OptionGuid;
       ///<summary>
       ///The display name of the option.
       ///</summary>
       [DataMember]
       public string Name;
       ///<summary>
       ///The sort order of the option,
       ///The sort order of the step option.
       ///</summary>
       [DataMember]
       public short Order;
       ///<summary>
       ///The option of the other step to go to.
       ///</summary>
       [DataMember]
       public Guid? TargetStep;
       ///<summary>
       ///Whether the option go straight to a system state.
       ///</summary>
       [DataMember]
       public bool IsSystemState;
       ///<summary>
       ///The Guid of the option type.
       ///</summary>
       [DataMember]
       public Guid OptionType;

       /// <summary>
       /// Whether the Option should be hidden in clients
       /// </summary>
       [DataMember(IsRequired = false, EmitDefaultValue = true)]
       public bool HiddenInClient;
   }

   /// <summary>
   /// This class represents the properties required when creating or updating a Workflow Step Option Rule.
   /// </summary>
   [DataContract]
   public class WorkflowStepOptionRule
   {
       /// <summary>
       /// Empty lists by default, so a rule with no departments or conditions is a valid empty
       /// state rather than null.
       /// </summary>
       public WorkflowStepOptionRule()
       {
           DepartmentIds = new List<Guid>();
           FieldConditions = new List<FormFieldCondition>();
       }

       /// <summary>
       /// The Guid of the option rule.
       /// </summary>
       [DataMember]
       public Guid Id;

       ///<summary>
       ///The Name of the option rule.
       ///</summary>
       [DataMember]
       public string Name;
       ///<summary>
       /// The sort order of the option rule.
       ///</summary>
       [DataMember]
       public short Order;
       ///<summary>
       ///The folders that the option rule applies to.
       ///</summary>
       [DataMember]
       public List<Guid> DepartmentIds;
       /// <summary>
       /// The the field conditions that will trigger this rule.
       /// </summary>
       [DataMember]
       public List<FormFieldCondition> FieldConditions;
       ///<summary>
       /// The option of the other step to go to.
       ///</summary>
       [DataMember]
       public Guid TargetOptionGuid;
   }

   /// <summary>
    /// This class represents a type of workflow step that can be created for a workflow.
    /// </summary>
   [DataContract]
   public class WorkflowStepType
   {
       /// <summary>
       /// Step types are visible unless a sender sets false; DataContract deserialization skips
       /// constructors, so a received object with the member missing gets false.
       /// </summary>
       public WorkflowStepType()
       {
           Visible = true;
       }

       ///<summary>
       ///The Guid of the workflow step type.
       ///</summary>
       [DataMember]
       public Guid WorkflowStepTypeGuid;
       ///<summary>
       ///The Name of the workflow step type.
       ///</summary>
       [DataMember]
       public string Name;
       ///<summary>
       ///Whether the workflow step type is visible to all secretaries.
       ///</summary>
       [DataMember]
       public bool Visible;
       ///<summary>
       ///The options to go to from this workflow step type.
       ///</summary>
       [DataMember]
       public List<WorkflowStepOptionType> OptionTypes;

       /// <summary>
       /// Definitions of the configurable properties whose values a step stores in StepProperties.
       /// </summary>
       [DataMember]
       public List<ExtendedProperty> StepTypeProperties;
   }

   /// <summary>
   /// Step types are configurable too, so need to allow them to send in a collection extra configuration stuff too
   /// </summary>
   [DataContract]
   public class ExtendedProperty
   {
       /// <summary>
       /// Key used in WorkflowStep.StepProperties.
       /// </summary>
       [DataMember]
       public Guid PropertyGuid;

       [DataMember]
       public string Name;

       [DataMember]
       public int ControlType;
   }

   /// <summary>
   /// Value for one extended property; equality depends only on Value.
   /// </summary>
   [DataContract]
   public class ExtendedPropertyValue
   {
       [DataMember]
       public string Description;

       [DataMember]
       public object Value;

       [DataMember]
       public int DataType;

       /// <summary>
       /// Two instances with null Value are never equal, not even one with itself, so a null-valued
       /// entry never matches in Equals-based lookups.
       /// </summary>
       public override bool Equals(object obj)
       {
           var value = obj as ExtendedPropertyValue;
           if (value == null) return false;
           return Value != null && Value.Equals(value.Value);
       }

       /// <summary>
       /// Matches Equals: only Value feeds the hash, and null hashes to zero.
       /// </summary>
       public override int GetHashCode()
       {
           if (Value == null) return 0;
           return Value.GetHashCode();
       }
   }
}
