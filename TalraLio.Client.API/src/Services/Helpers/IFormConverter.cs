/*
 * Converts forms between data and service models in both directions, and from the REST form model
 * into the service model, with no REST conversion the other way.
 */
using AutoMapper;
using TalraLio.Client.API.Data.Model;
using TalraLio.Rest.Client.Tasks.Models.Form;
using TalraLio.Services.Common.Model;
using DataModel = TalraLio.Client.API.Data.Model;
using ServiceModel = TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    internal interface IFormConverter
    {
        DataModel.Form ConvertServicesFormIntoForm(ServiceModel.Form form);
        ServiceModel.Form ConvertFormIntoServiceForm(DataModel.Form form);
		ServiceModel.Form ConvertApiFormIntoServiceForm(TalraLio.Rest.Client.Tasks.Models.Form.Form form);
	}
}
