/*
 * Converts form templates and their references among service, data, API and REST models, each
 * method covering one direction between two of them.
 */
using AutoMapper;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Models.FormTemplate;
using TalraLio.Services.Common.Model;
using DataModel = TalraLio.Client.API.Data.Model;
using ServiceModel = TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IFormTemplateConverter
    {
        DataModel.FormTemplate ConvertToDataModel(ServiceModel.FormTemplate serviceFormTemplate);

		DataModel.FormTemplate ConvertToDataModel(Rest.Client.Tasks.Models.FormTemplate.FormTemplate restFormTemplate);

		ServiceModel.FormTemplate ConvertFormTemplateIntoServiceFormTemplate(DataModel.FormTemplate formTemplate);

        /// <summary>
        /// Takes the API model, while ConvertFormTemplateIntoServiceFormTemplate above takes the
        /// data model; both produce a service template.
        /// </summary>
        ServiceModel.FormTemplate ConvertToServicesModel(Model.FormTemplate formTemplate);

        Model.FormTemplateRef ConvertServicesFormTemplateRefIntoFormTemplateRefApiModel(ServiceModel.FormTemplateRef serviceFormTemplateRef);

		Rest.Client.Tasks.Models.FormTemplate.FormTemplateRequest ConvertToRestModel(Model.FormTemplate formTemplate);
        
        /// <summary>
        /// REST templates and references convert to API models; the opposite direction gives a
        /// FormTemplateRequest rather than a FormTemplate.
        /// </summary>
        Model.FormTemplate ConvertToApiModel(Rest.Client.Tasks.Models.FormTemplate.FormTemplate formTemplate);
        Model.FormTemplateRef ConvertToApiModel(Rest.Client.Tasks.Models.FormTemplate.FormTemplateReference formTemplateReference);

	}
}
