/*
 * Maps a state within one version of a deadline rule set. It owns the DeadlineStateAction rows and
 * has a required text and an optional short text, both LanguageText.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;
using System;

namespace TalraLio.Client.API.Data.Model
{
    [Table(nameof(DeadlineState))]
    public class DeadlineState : BaseModel
    {
        [Key]
        [Column("Id")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        /// <summary>
        /// DeadlineRuleSetId and Version both carry ForeignKey(RuleSet) and together form the
        /// composite reference; their Column Order 0 and 1 line them up with the rule set's Id and
        /// Version.
        /// </summary>
        [ForeignKey(nameof(RuleSet))]
        [Column("DeadlineRuleSet", Order = 0)]
        public int DeadlineRuleSetId { get; set; }

        [ForeignKey(nameof(RuleSet))]
        [Column("Version", Order = 1)]
        public int Version { get; set; }

        [Column("Text")]
        [ForeignKey(nameof(LanguageText))]
        public Guid TextIdentifier { get; set; }

        [Column("Options")]
        public int Options { get; set; }

        /// <summary>
        /// Nullable, so a state may lack a short text, while TextIdentifier is always required.
        /// </summary>
        [Column("ShortText")]
        [ForeignKey(nameof(ShortText))]
        public Guid? ShortTextIdentifier { get; set; }

        public virtual DeadlineRuleSet RuleSet { get; set; }
        public virtual ICollection<DeadlineStateAction> Actions { get; set; }
        public virtual LanguageText LanguageText { get; set; }
        public virtual LanguageText ShortText { get; set; }

        /// <summary>
        /// Only Id is the key, so a state Id must be unique across all rule sets and versions.
        /// </summary>
        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
