/*
 * Presents form templates as a multiple-choice field whose options come from a template data
 * provider. SetAuthor and SetWorkType set the provider's filter, and each one requests data at
 * once, so setting both issues two requests. RefreshTemplateList requests again with whatever
 * filter is already set. When options arrive, the field is made visible if there are any.
 */
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Forms.ViewModels
{
    public class FormTemplateBaseFieldViewModel : MultipleChoiceFieldViewModel<FormTemplateFormFieldOption>, IFormTemplateBaseFormField
    {
        private readonly IFormTemplateBaseDataProvider _formTemplateDataProvider;

        public FormTemplateBaseFieldViewModel(IFormTemplateBaseDataProvider formTemplateBaseDataProvider) : base(formTemplateBaseDataProvider)
        {
            // A null provider throws here, after the base constructor has already received it.
            _formTemplateDataProvider = formTemplateBaseDataProvider ?? throw new ArgumentNullException(nameof(formTemplateBaseDataProvider));
            DataProvider.DataReceived += DataProviderOnDataReceived;
            IsTextTrimmed = true;
        }

        public void SetAuthor(Guid authorGuid)
        {
            _formTemplateDataProvider.Author = authorGuid;
            _formTemplateDataProvider.RequestData();
        }

        public void SetWorkType(WorkTypeFormFieldOption workTypeOption)
        {
            // Only Id and FormId are taken from the option, and a null option throws when they are
            // read.
            var workType = new WorkType {Id = workTypeOption.Id, FormId = workTypeOption.FormId};
            _formTemplateDataProvider.WorkType = workType;
            _formTemplateDataProvider.RequestData();
        }

        public void RefreshTemplateList()
        {
            _formTemplateDataProvider.RequestData();
        }

        private void DataProviderOnDataReceived(IEnumerable<FormFieldOption> formFieldOptions)
        {
            // This only ever shows the field: an empty result leaves Visible as it was.
            if (formFieldOptions.Any())
            {
                Visible = true;
            }
        }
    }
}
