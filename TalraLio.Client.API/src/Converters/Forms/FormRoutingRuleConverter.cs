/*
 * Converts a form routing rule between the data model, which keeps field conditions as a JSON
 * string and departments as link rows, and the API model, which holds a condition collection and a
 * plain array of department ids.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.API.Converters.Forms
{
    public class FormRoutingRuleConverter : IModelConverter<Data.Model.FormRoutingRule, Model.FormRoutingRule>
    {
        private readonly IJsonSerializer _jsonSerializer;

        public FormRoutingRuleConverter(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }

        public Model.FormRoutingRule ToApiModel(Data.Model.FormRoutingRule model) =>
            new Model.FormRoutingRule
            {
                Id = model.Id,
                FormVersionId = model.FormVersionId,
                TargetWorkflowId = model.TargetWorkflowId,
                FieldConditions =  _jsonSerializer.Deserialize<ICollection<FormFieldCondition>>(model.FieldConditions ?? string.Empty),
                DepartmentIds = model.Departments.Select(d => d.DepartmentId).ToArray(),
                Order = model.Order
            };

        public Data.Model.FormRoutingRule ToDataModel(Model.FormRoutingRule apiModel) =>
            new Data.Model.FormRoutingRule
            {
                Id = apiModel.Id,
                FormVersionId = apiModel.FormVersionId,
                TargetWorkflowId = apiModel.TargetWorkflowId,
                FieldConditions = apiModel.FieldConditions != null ? 
                    _jsonSerializer.Serialize(apiModel.FieldConditions) : 
                    string.Empty,
                Departments = apiModel.DepartmentIds.Select(d => new Data.Model.FormRoutingRuleDepartment{DepartmentId = d, RoutingRuleId = apiModel.Id}).ToList(),
                Order = apiModel.Order
            };
    }
}
