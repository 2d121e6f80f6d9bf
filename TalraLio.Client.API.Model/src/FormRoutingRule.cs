/*
 * Links a form version to a target workflow, with field conditions, department ids and an order
 * among rules; the collections are not created here.
 */
using TalraLio.Services.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Model
{
    public class FormRoutingRule
    {
        public Guid Id { get; set; }
        public Guid FormVersionId { get; set; }
        public Guid TargetWorkflowId { get; set; }
        public ICollection<FormFieldCondition> FieldConditions { get; set; }
        public Guid[] DepartmentIds { get; set; }
        public int Order { get; set; }
    }
}
