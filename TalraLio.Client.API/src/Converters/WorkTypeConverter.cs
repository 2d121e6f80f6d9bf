/*
 * Converts a work type between a flat data model and an API model that groups the default priority
 * and workflow fields under IWR. Usage crosses as an int on the data side, and DefaultEffort as
 * whole minutes on the data side but as a TimeSpan on the API side.
 */
using System;

namespace TalraLio.Client.API.Converters
{
    public class WorkTypeConverter : IModelConverter<Client.API.Data.Model.Profiling.WorkType, Client.API.Model.Profiling.WorkType>
    {
        public Client.API.Model.Profiling.WorkType ToApiModel(Client.API.Data.Model.Profiling.WorkType model)
        {
            return new Client.API.Model.Profiling.WorkType
            {
                IWR = new Model.Profiling.IntelligentWorkRouting()
                {
                    DefaultPriorityId = model.DefaultPriorityId,
                    DefaultWorkflowId = model.DefaultWorkflowId,
                    DefaultWorkflowName = model.DefaultWorkflowName,
                    DefaultPriorityName = model.DefaultPriorityName
                },
                Id = model.Id,
                Name = model.Name,
                FormId = model.FormId,
                CurrentFormInstanceId = model.CurrentFormInstanceId,
                Usage = (TalraLio.NetCommon.WorkTypeUsage) model.Usage,
                Disabled = model.Disabled,
                DefaultEffort = TimeSpan.FromMinutes(model.DefaultEffort),
                EffortMultiplier = model.EffortMultiplier,
                DeadlineManagement = model.DeadlineManagement,
                Filename = model.Filename
            };
        }

        public Client.API.Data.Model.Profiling.WorkType ToDataModel(Client.API.Model.Profiling.WorkType serviceModel)
        {
            return new Client.API.Data.Model.Profiling.WorkType
            {
                DefaultPriorityId = serviceModel.IWR.DefaultPriorityId,
                DefaultWorkflowId = serviceModel.IWR.DefaultWorkflowId,
                DefaultWorkflowName = serviceModel.IWR.DefaultWorkflowName,
                DefaultPriorityName = serviceModel.IWR.DefaultPriorityName,
                Id = serviceModel.Id,
                Name = serviceModel.Name,
                FormId = serviceModel.FormId,
                CurrentFormInstanceId = serviceModel.CurrentFormInstanceId,
                Usage = (int) serviceModel.Usage,
                Disabled = serviceModel.Disabled,
                DefaultEffort = (int) serviceModel.DefaultEffort.TotalMinutes,
                EffortMultiplier = serviceModel.EffortMultiplier,
                DeadlineManagement = serviceModel.DeadlineManagement,
                Filename = serviceModel.Filename
            };
        }
    }
}
