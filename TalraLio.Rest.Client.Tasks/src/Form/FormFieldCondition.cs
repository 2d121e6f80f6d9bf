/*
 * Pairs a field id with an array of string values for it.
 */
namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormFieldCondition
    {
        public string FieldId { get; set; }
        public string[] Value { get; set; }
    }
}
