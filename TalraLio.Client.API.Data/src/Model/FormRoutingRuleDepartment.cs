using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// FormRoutingRuleDepartment model class
    /// </summary>
    [Serializable]
    [Table("FormRoutingRuleDepartments")]
    public class FormRoutingRuleDepartment : BaseModel
    {
        /// <summary>
        /// Gets or sets the rule id.
        /// </summary>
        /// <value>
        /// The rule Identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("RoutingRuleId", Order = 0)]
        [Key]
        public Guid RoutingRuleId { get; set; }

        /// <summary>
        /// Gets or sets the department id.
        /// </summary>
        /// <value>
        /// The department id.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("DepartmentId", Order = 1)]
        [Key]
        public Guid DepartmentId { get; set; }


        /// <summary>
        /// The key.
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey()
        {
            // Composite key with RoutingRuleId first and DepartmentId second, matching the Column
            // Order values, so each department appears once per rule.
            return new object[] { RoutingRuleId, DepartmentId };
        }
    }
}
