using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// FormTemplate model class
    /// </summary>
    [Serializable]
    [Table("FormTemplate")]
    public class FormTemplate : BaseModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormTemplate"/> class.
        /// </summary>
        public FormTemplate()
        {
            // The attribute collection starts empty rather than null, so items can be added to a
            // new template straight away.
            FormTemplateAttributes = new List<FormTemplateValue>();
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("Id")]
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the FormTemplateName.
        /// </summary>
        /// <value>
        /// The form template name.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("FormTemplateName")]
        public string FormTemplateName { get; set; }

        /// <summary>
        /// Gets or sets Name of the created by.
        /// </summary>
        /// <value>
        /// The created by.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("CreatedBy")]
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// Gets or sets the FormId.
        /// </summary>
        /// <value>
        /// The form identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("FormId")]
        public Guid FormId { get; set; }

        /// <summary>
        /// Gets or sets the FormInstanceId.
        /// </summary>
        /// <value>
        /// The form instance identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("FormInstanceId")]
        public Guid FormInstanceId { get; set; }

        /// <summary>
        /// Gets or sets the AuthorId.
        /// </summary>
        /// <value>
        /// The author identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("AuthorId")]
        public Guid AuthorId { get; set; }

        /// <summary>
        /// Gets or sets the WorkTypeId.
        /// </summary>
        /// <value>
        /// The work type identifier.
        /// </value>
        [System.ComponentModel.DataAnnotations.Schema.Column("WorkTypeId")]
        public Guid WorkTypeId { get; set; }

        /// <summary>
        /// Gets or sets the Form Template attributes.
        /// </summary>
        /// <value>
        /// The Form Template attributes.
        /// </value>
        public virtual ICollection<FormTemplateValue> FormTemplateAttributes { get; set; }

        /// <summary>
        /// The key.
        /// </summary>
        /// <returns></returns>
        public override object[] GetKey()
        {
            // The key array holds Id alone, matching the single Key column.
            return new object[] { Id };
        }
    }
}
