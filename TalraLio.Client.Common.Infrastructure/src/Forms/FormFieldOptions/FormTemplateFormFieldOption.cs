/*
 * Form field option wrapping a FormTemplateRef, plus one shared Blank option built from
 * FormTemplate.Empty with sort order 0 and a display name from resources.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Properties;

namespace TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions
{
    public class FormTemplateFormFieldOption : FormFieldOption
    {
        public FormTemplateFormFieldOption(FormTemplateRef formTemplate)
        {
            FormTemplateRef = formTemplate;
        }

        /// <summary>
        /// Leaves FormTemplateRef null, because the get-only property is set only by the other
        /// constructor.
        /// </summary>
        public FormTemplateFormFieldOption()
        {
            
        }
        public static FormTemplateFormFieldOption Blank = new FormTemplateFormFieldOption(FormTemplate.Empty)
        {
            SortOrder = 0,
            DisplayName = Resources.BlankFormTemplate
        };

        public FormTemplateRef FormTemplateRef { get; }
    }
}
