/*
 * Maps a transition between two deadline states: InitialStateId and TargetStateId both point at
 * DeadlineState, and each action carries a LanguageText label and its DeadlineChangeReason rows.
 * DeadlineInformation refers to an action through InvokedActionId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TalraLio.Client.API.Data.Entity;
using System;

namespace TalraLio.Client.API.Data.Model
{
    [Table(nameof(DeadlineStateAction))]
    public class DeadlineStateAction : BaseModel
    {
        private IDbContext @object;

        public DeadlineStateAction(IDbContext @object)
        {
            this.@object = @object;
        }
        /// <summary>
        /// Entity Framework needs a parameterless constructor to create instances when it loads
        /// rows.
        /// </summary>
        public DeadlineStateAction()
        {
        }

        [Key]
        [Column("Id")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        /// <summary>
        /// Both state references are required ints, so every action names a start state and a
        /// target state.
        /// </summary>
        [ForeignKey(nameof(InitialState))]
        [Column("InitialStateId")]
        public int InitialStateId { get; set; }

        [ForeignKey(nameof(TargetState))]
        [Column("TargetStateId")]
        public int TargetStateId { get; set; }

        [Column("Options")]
        public int Options { get; set; }

        [Column("Text")]
        [ForeignKey(nameof(LanguageText))]
        public Guid TextIdentifier { get; set; }
        
        public virtual LanguageText LanguageText { get; set; }

        public virtual DeadlineState InitialState { get; set; }
        public virtual DeadlineState TargetState { get; set; }
        public virtual ICollection<DeadlineChangeReason> Reasons { get; set; }

        public override object[] GetKey()
        {
            return new object[] { Id };
        }
    }
}
