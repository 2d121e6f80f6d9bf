/*
 * Holds the contracts for workflow and form routing rules. A step option rule and a form routing
 * rule each carry a list of field conditions, a number for ordering among rules and a set of
 * department ids, and each names where matching work goes. The file also holds custom control
 * properties with their fields and settings, and a speaker profile language.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Matches one form field by id against a set of string values.
    /// </summary>
    [DataContract]
    public class FormFieldCondition
    {
        [DataMember]
        public string FieldId { get; set; }
        [DataMember]
        public string[] Value { get; set; }
    }

    /// <summary>
    /// Pairs a language's ISO code with its display name.
    /// </summary>
    [DataContract]
    public class SpeakerProfileLanguage
    {
        [DataMember]
        public string IsoCode { get; set; }
        [DataMember]
        public string FriendlyName { get; set; }
    }

    /// <summary>
    /// Names a step option by an optional option type id and option id.
    /// </summary>
    [DataContract]
    public class TargetStepOption
    {
        [DataMember]
        public Guid? OptionTypeId { get; set; }
        [DataMember]
        public Guid? OptionId { get; set; }
    }

    /// <summary>
    /// Ties a workflow step to a target workflow, step and state, chosen when its field conditions
    /// match; Order ranks it among other rules.
    /// </summary>
    [DataContract]
    public class WorkflowStepOptionRule
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid WorkflowId { get; set; }

        [DataMember]
        public Guid WorkflowStepId { get; set; }

        [DataMember]
        public Guid TargetOptionWorkflowId { get; set; }

        [DataMember]
        public Guid TargetOptionStepId { get; set; }

        [DataMember]
        public Guid TargetOptionStateId { get; set; }

        /// <summary>
        /// An array with no default, so it stays null unless set.
        /// </summary>
        [DataMember]
        public FormFieldCondition[] FieldConditions { get; set; }

        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// The departments this rule applies to, as an array with no default.
        /// </summary>
        [DataMember]
        public Guid[] DepartmentIds { get; set; }
    }

    /// <summary>
    /// Sends a form version's submissions to a target workflow when its field conditions match,
    /// ranked by Order and limited to the listed departments.
    /// </summary>
    [DataContract]
    public class FormRoutingRule
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid FormVersionId { get; set; }

        [DataMember]
        public Guid TargetWorkflowId { get; set; }

        [DataMember]
        public System.Collections.Generic.List<FormFieldCondition> FieldConditions { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public Guid[] DepartmentIds { get; set; }
    }

    /// <summary>
    /// Names one field of a custom control and whether it must be filled in.
    /// </summary>
    [DataContract]
    public class FormCustomControlField
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Required { get; set; }
    }

    /// <summary>
    /// Holds a form's custom control: its address and name, an optional integration id, a timeout,
    /// and its fields, settings and sandbox options.
    /// </summary>
    [DataContract]
    public class FormCustomControlProperties
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Fields, Settings and SandboxOptions start as empty arrays, so new instances enumerate
        /// without null checks.
        /// </summary>
        [DataMember]
        public FormCustomControlField[] Fields { get; set; } = new FormCustomControlField[0];

        [DataMember]
        public Guid? IntegrationId { get; set; }

        /// <summary>
        /// A plain int, so an unset timeout reads as 0.
        /// </summary>
        [DataMember]
        public int Timeout { get; set; }

        [DataMember]
        public FormCustomControlSetting[] Settings { get; set; } = new FormCustomControlSetting[0];

        [DataMember]
        public string[] SandboxOptions { get; set; } = new string[0];
    }

    /// <summary>
    /// Holds one named string setting for a form's custom control.
    /// </summary>
    [DataContract]
    public class FormCustomControlSetting
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Value { get; set; }
    }
}
