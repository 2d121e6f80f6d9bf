/*
 * Maps form templates between the data entity and the API model, turning the entity's list of
 * name/value attribute rows into a string dictionary and back. Scalar identifiers are copied
 * unchanged. The two private ConvertFormTemplateValues overloads, selected by argument type,
 * handle the attribute collection in each direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public class FormTemplateConverter : IModelConverter<Data.Model.FormTemplate, Model.FormTemplate>
    {
        public Model.FormTemplate ToApiModel(Data.Model.FormTemplate model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new Model.FormTemplate
            {
                Id = model.Id,
                FormTemplateName = model.FormTemplateName,
                FormInstanceId = model.FormInstanceId,
                FormId = model.FormId,
                AuthorId = model.AuthorId,
                WorkTypeId = model.WorkTypeId,
                CreatedBy = model.CreatedBy,
                FormTemplateAttributes = ConvertFormTemplateValues(model.FormTemplateAttributes)
            };
        }

        private static IDictionary<String, String> ConvertFormTemplateValues(IEnumerable<FormTemplateValue> dataFormTemplateValues)
        {
            // Names become dictionary keys, so two rows with the same Name, or a row with a null
            // Name, make ToDictionary throw. A null attribute collection throws
            // ArgumentNullException.
            return dataFormTemplateValues.ToDictionary(formTemplateValues => formTemplateValues.Name,
                                                       formTemplateValues => formTemplateValues.Value);
        }

        public Data.Model.FormTemplate ToDataModel(Model.FormTemplate apiModel)
        {
            if (apiModel == null)
            {
                throw new ArgumentNullException(nameof(apiModel));
            }

            return new Data.Model.FormTemplate
            {
                Id = apiModel.Id,
                FormTemplateName = apiModel.FormTemplateName,
                FormId = apiModel.FormId,
                FormInstanceId = apiModel.FormInstanceId,
                AuthorId = apiModel.AuthorId,
                WorkTypeId = apiModel.WorkTypeId,
                CreatedBy = apiModel.CreatedBy,
                FormTemplateAttributes = ConvertFormTemplateValues(apiModel.FormTemplateAttributes, apiModel.Id)
            };
        }

        private static ICollection<FormTemplateValue> ConvertFormTemplateValues(IEnumerable<KeyValuePair<String, String>> formTemplateAttributes, Guid formTemplateId)
        {
            // Example: attributes {A: 1, B: 2} on a template with Id g give two rows, (A, 1, g)
            // and (B, 2, g). Any other FormTemplateValue fields keep their defaults.
            return formTemplateAttributes.Select(formTemplateAttribute => new FormTemplateValue
            {
                Name = formTemplateAttribute.Key,
                Value = formTemplateAttribute.Value,
                FormTemplateId = formTemplateId
            }).ToList();
        }
    }
}
