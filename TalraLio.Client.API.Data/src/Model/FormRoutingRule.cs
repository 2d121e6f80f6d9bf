using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// FormRoutingRule model class
    /// </summary>
    [Serializable]
    [Table("FormRoutingRules")]
    public class FormRoutingRule : BaseModel
    {
        /// <summary>
        /// Gets or sets the Rule type id.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("Id", Order = 1)]
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the Form Version id.
        /// </summary>
        /// <value>
        /// The form version unique identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("FormVersionId")]
        public Guid FormVersionId { get; set; }

        /// <summary>
        /// Gets or sets the target work flow id.
        /// </summary>
        /// <value>
        /// The target work flow unique identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("TargetWorkflowId")]
        public Guid TargetWorkflowId { get; set; }


        /// <summary>
        /// Gets or sets the Field conditions
        /// </summary>
        /// <value>
        /// The field conditions.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("FieldConditions")]
        public string FieldConditions { get; set; }

        /// <summary>
        /// Gets or sets a Sort order.
        /// </summary>
        /// <value>
        /// The Sort order.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("Order")]
        public int Order { get; set; }
        /// <summary>
        /// Gets or sets the departments.
        /// </summary>
        /// <value>
        /// The departments.
        /// </value>
        public virtual List<FormRoutingRuleDepartment> Departments { get; set; }


        /// <summary>
        /// The key.
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey()
        {
            // The key array holds Id alone; the departments of the rule are separate rows keyed by
            // rule and department.
            return new object[] { Id };
        }
    }
}
