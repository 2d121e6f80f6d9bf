/*
 * Holds one template field value as a name and a string value.
 */
namespace TalraLio.Rest.Client.Tasks.Models.FormTemplate
{
    public class FormTemplateAttribute
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
