/*
 * Maps a deadline rule set keyed by Id and Version together, so several versions of one Id can
 * coexist; it owns DeadlineState rows and points to a LanguageText through TextIdentifier.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data;
using System;

namespace TalraLio.Client.API.Data.Model
{
    [Table(nameof(DeadlineRuleSet))]
    public class DeadlineRuleSet : BaseModel
    {
        /// <summary>
        /// The database does not generate Id, so it must be set before saving.
        /// </summary>
        [Key]
        [Column("Id", Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Key]
        [Column("Version", Order = 1)]
        public int Version { get; set; }

        [Column("Order")]
        public int Order { get; set; }
        
        [Column("IsDefault")]
        public bool IsDefault { get; set; }

        [Column("Text")]
        [ForeignKey(nameof(LanguageText))]
        public Guid TextIdentifier { get; set; }
        public virtual LanguageText LanguageText { get; set; }

        public virtual ICollection<DeadlineState> States { get; set; }

        /// <summary>
        /// Returns Id then Version, matching the key's Column Order; DeadlineState refers to a rule
        /// set in that same order.
        /// </summary>
        public override object[] GetKey()
        {
            return new object[] { Id, Version };
        }
    }
}
