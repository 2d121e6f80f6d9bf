/*
 * Pairs a form field with its section; FieldName joins them with an en dash, so section Intake and
 * field Age give "Intake – Age".
 */
using TalraLio.Client.Forms.Interfaces;
using System;

namespace TalraLio.Client.Forms.Helpers
{
  public class VisibilityConditionField
  {
    public IFormField Field { get; set; }

    public string FieldId
    {
      get { return Field.CustomProfilingFieldName; }
    }

    public string FieldName
    {
      get { return SectionName + " – " + Field.FieldName; }
    }
    public string SectionName { get; set; }
    public Guid SectionId { get; set; }
  }
}
