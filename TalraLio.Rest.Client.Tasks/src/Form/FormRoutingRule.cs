/*
 * Ties a form version to a target workflow, with an order, department Guids and field conditions.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormRoutingRule
    {
        public Guid Id { get; set; }
        public Guid FormVersionId { get; set; }
        public Guid TargetWorkflowId { get; set; }
        public int Order { get; set; }
        public Guid[] DepartmentIds { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, unlike DepartmentIds.
        /// </summary>
        public List<FormFieldCondition> FieldConditions { get; set; } = new List<FormFieldCondition>();
    }
}
