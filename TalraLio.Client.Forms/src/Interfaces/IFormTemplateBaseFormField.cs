/*
 * Multiple-choice field whose options are form templates. It takes the author and work type it
 * depends on, and RefreshTemplateList reloads its list.
 */
using System;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormTemplateBaseFormField : IMultipleChoiceFormField<FormTemplateFormFieldOption>
    {
        void SetAuthor(Guid authorGuid);
        void SetWorkType(WorkTypeFormFieldOption option);
        void RefreshTemplateList();
    }
}
