/*
 * Entity for a priority level with sort order, colour, icon and an escalate type. It has flags for
 * default, highest and default-due-by. Its name text is the LanguageText sharing the priority's
 * own Id, while its description text is found through DescriptionId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
  [Table("Priorities")]
  public class Priority : BaseModel
  {
    [Key]
    [Column("Id")]
    public Guid Id { get; set; }

    [Column("DescriptionId")]
    public Guid DescriptionId { get; set; }

    [Column("SortOrder")]
    public int SortOrder { get; set; }

    [Column("Colour")]
    public int Colour { get; set; }

    [Column("IconGuid")]
    public Guid IconGuid { get; set; }

    [Column("IsDefault")]
    public bool IsDefault { get; set; }

    [Column("IsHighest")]
    public bool IsHighest { get; set; }

    [ForeignKey("Id")]
    public virtual LanguageText LanguageText { get; set; }

    [ForeignKey("DescriptionId")]
    public virtual LanguageText DescriptionText { get; set; }

    /// <summary>
    /// Maps to the column named EscalteType. The Column attribute, not the property name, decides
    /// which column is read and written.
    /// </summary>
    [Column("EscalteType")]
    public int EscalateType { get; set; }

    [Column("IsDefaultDueBy")]
    public bool IsDefaultDueBy { get; set; }

    public override object[] GetKey()
    { return new object[] { Id }; }
  }

}
