/*
 * Copies form templates field by field between four shapes: the local data model, the common
 * services model, the REST client models, and the Model types, whose attributes are a
 * name-to-value dictionary. Data-model and services attributes are FormTemplateValue lists, and
 * each value carries its template Id. REST attributes hold only a name and a value, so the parent
 * template's Id is filled in when reading REST data and dropped when building a REST request. No
 * method checks for null, so a null template, attribute collection or nested REST reference
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Rest.Client.Tasks.Models.FormTemplate;
using TalraLio.Services.Common.Model;
using FormTemplateValue = TalraLio.Services.Common.Model.FormTemplateValue;

namespace TalraLio.Client.API.Services.Helpers
{
    public class FormTemplateServiceConverter : IFormTemplateConverter
    {
        /// <summary>
        /// The services template's attribute list is copied value by value through the matching
        /// private overload.
        /// </summary>
        public Client.API.Data.Model.FormTemplate ConvertToDataModel(TalraLio.Services.Common.Model.FormTemplate serviceFormTemplate)
        {
            var formTemplate = new Data.Model.FormTemplate
            {
                Id = serviceFormTemplate.Id,
                FormTemplateName = serviceFormTemplate.FormTemplateName,
                FormId = serviceFormTemplate.FormId,
                AuthorId = serviceFormTemplate.AuthorId,
                WorkTypeId = serviceFormTemplate.WorkTypeId,
                CreatedBy = serviceFormTemplate.CreatedBy,
                FormInstanceId = serviceFormTemplate.FormInstanceId,
                FormTemplateAttributes = ConvertFormTemplateAttributes(serviceFormTemplate.FormTemplateAttributes)
            };
            return formTemplate;
        }

        /// <summary>
        /// The REST template's Form, Author, WorkType, CreatedBy and FormInstance must all be
        /// non-null, since only their Ids are read; CreatedBy here is the Id of the creator
        /// reference.
        /// </summary>
        public Client.API.Data.Model.FormTemplate ConvertToDataModel(Rest.Client.Tasks.Models.FormTemplate.FormTemplate restFormTemplate)
        {
            var formTemplate = new Data.Model.FormTemplate
            {
                Id = restFormTemplate.Id,
                FormTemplateName = restFormTemplate.Name,
                FormId = restFormTemplate.Form.Id,
                AuthorId = restFormTemplate.Author.Id,
                WorkTypeId = restFormTemplate.WorkType.Id,
                CreatedBy = restFormTemplate.CreatedBy.Id,
                FormInstanceId = restFormTemplate.FormInstance.Id,
                FormTemplateAttributes = ConvertFormTemplateAttributes(restFormTemplate.FieldValues, restFormTemplate.Id)
            };
            return formTemplate;
        }

        /// <summary>
        /// Copies every field except CreatedBy, which stays at the services model's default.
        /// </summary>
        public TalraLio.Services.Common.Model.FormTemplate ConvertFormTemplateIntoServiceFormTemplate(Client.API.Data.Model.FormTemplate formTemplate)
        {
            var serviceFormTemplate = new TalraLio.Services.Common.Model.FormTemplate
            {
                Id = formTemplate.Id,
                FormTemplateName = formTemplate.FormTemplateName,
                FormId = formTemplate.FormId,
                AuthorId = formTemplate.AuthorId,
                WorkTypeId = formTemplate.WorkTypeId,
                FormInstanceId = formTemplate.FormInstanceId,
                FormTemplateAttributes = ConvertServiceFormTemplateAttributes(formTemplate.FormTemplateAttributes)
            };

            return serviceFormTemplate;
        }
        /// <summary>
        /// Each dictionary entry becomes a value stamped with this template's Id; for example,
        /// {"Priority": "High"} on template T gives one value with FormTemplateId T, Name Priority
        /// and Value High.
        /// </summary>
        public TalraLio.Services.Common.Model.FormTemplate ConvertToServicesModel(Model.FormTemplate formTemplate)
        {
            var serviceFormTemplate = new TalraLio.Services.Common.Model.FormTemplate
            {
                Id = formTemplate.Id,
                FormTemplateName = formTemplate.FormTemplateName,
                CreatedBy = formTemplate.CreatedBy,
                FormInstanceId = formTemplate.FormInstanceId,
                AuthorId = formTemplate.AuthorId,
                WorkTypeId = formTemplate.WorkTypeId,
                FormId = formTemplate.FormId,
                FormTemplateAttributes = formTemplate.FormTemplateAttributes.Select(x => new TalraLio.Services.Common.Model.FormTemplateValue
                {
                    FormTemplateId = formTemplate.Id,
                    Name = x.Key,
                    Value = x.Value
                }).ToList()
            };
            return serviceFormTemplate;
        }

        /// <summary>
        /// Only Id, name and CreatedBy are carried over.
        /// </summary>
        public Model.FormTemplateRef ConvertServicesFormTemplateRefIntoFormTemplateRefApiModel(TalraLio.Services.Common.Model.FormTemplateRef serviceFormTemplateRef)
        {
            return new Model.FormTemplateRef
            {
                Id = serviceFormTemplateRef.Id,
                FormTemplateName = serviceFormTemplateRef.FormTemplateName,
                CreatedBy = serviceFormTemplateRef.CreatedBy
            };
        }
        /// <summary>
        /// Builds a request without Id or CreatedBy; the template's dictionary becomes the
        /// request's list of field values.
        /// </summary>
        public FormTemplateRequest ConvertToRestModel(Model.FormTemplate formTemplate)
        {
            var restFormTemplate = new FormTemplateRequest
            {
                Name = formTemplate.FormTemplateName,
                FieldValues = formTemplate.FormTemplateAttributes.Select(x =>
                    new Rest.Client.Tasks.Models.FormTemplate.FormTemplateAttribute
                    {
                        Name = x.Key,
                        Value = x.Value
                    }).ToList()
            };

            // These writes rely on FormTemplateRequest already holding Form, FormInstance, Author
            // and WorkType objects, since nothing here creates them.
            restFormTemplate.Form.Id = formTemplate.FormId;
            restFormTemplate.FormInstance.Id = formTemplate.FormInstanceId;
            restFormTemplate.Author.Id = formTemplate.AuthorId;
            restFormTemplate.WorkType.Id = formTemplate.WorkTypeId;

            return restFormTemplate;
        }

        /// <summary>
        /// ToDictionary throws if two field values share a name or one has a null name; CreatedBy
        /// is not copied.
        /// </summary>
        public Model.FormTemplate ConvertToApiModel(Rest.Client.Tasks.Models.FormTemplate.FormTemplate formTemplate)
        {
            return new Model.FormTemplate
            {
                Id = formTemplate.Id,
                FormTemplateName = formTemplate.Name,
                FormId = formTemplate.Form.Id,
                FormInstanceId = formTemplate.FormInstance.Id,
                AuthorId = formTemplate.Author.Id,
                WorkTypeId = formTemplate.WorkType.Id,
                FormTemplateAttributes = formTemplate.FieldValues.ToDictionary(attr => attr.Name,
                    attr => attr.Value)
            };
        }

        /// <summary>
        /// A REST reference holds only Id and Name, so CreatedBy keeps its default.
        /// </summary>
        public Model.FormTemplateRef ConvertToApiModel(Rest.Client.Tasks.Models.FormTemplate.FormTemplateReference formTemplateReference)
        {
            return new Model.FormTemplateRef
            {
                Id = formTemplateReference.Id,
                FormTemplateName = formTemplateReference.Name
            };
        }

        /// <summary>
        /// Each value keeps the FormTemplateId it already carries, so values are not re-pointed at
        /// the template being converted.
        /// </summary>
        private static ICollection<Client.API.Data.Model.FormTemplateValue> ConvertFormTemplateAttributes(IEnumerable<TalraLio.Services.Common.Model.FormTemplateValue> formTemplateAttributes)
        {
            return formTemplateAttributes.Select(formTemplateAttribute => new Client.API.Data.Model.FormTemplateValue
            {
                FormTemplateId = formTemplateAttribute.FormTemplateId,
                Name = formTemplateAttribute.Name,
                Value = formTemplateAttribute.Value
            }).ToList();
        }
        /// <summary>
        /// REST attributes carry no template Id, so every value gets the parent's formTemplateId;
        /// for a template with Id T and two fields, both values get FormTemplateId T.
        /// </summary>
        private static ICollection<Client.API.Data.Model.FormTemplateValue> ConvertFormTemplateAttributes(IEnumerable<Rest.Client.Tasks.Models.FormTemplate.FormTemplateAttribute> formTemplateAttributes, 
            Guid formTemplateId)
        {
            return formTemplateAttributes.Select(formTemplateAttribute => new Client.API.Data.Model.FormTemplateValue
            {
                FormTemplateId = formTemplateId,
                Name = formTemplateAttribute.Name,
                Value = formTemplateAttribute.Value
            }).ToList();
        }
        /// <summary>
        /// FormTemplateValue here is the alias for the services model type declared at the top, so
        /// this turns data-model values back into services values and keeps each FormTemplateId.
        /// </summary>
        private static List<FormTemplateValue> ConvertServiceFormTemplateAttributes(IEnumerable<Client.API.Data.Model.FormTemplateValue> formTemplateAttributes)
        {
            return formTemplateAttributes.Select(formTemplateAttribute => new FormTemplateValue
            {
                FormTemplateId = formTemplateAttribute.FormTemplateId,
                Name = formTemplateAttribute.Name,
                Value = formTemplateAttribute.Value
            }).ToList();
        }
    }
}
