/*
 * Builds a deadline state action data entity from a service-layer state action. AutoMapper handles
 * the mapped fields, and the change reasons are then wired up by hand. Only
 * ToDataModel(StateAction) is implemented; every other conversion throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using TalraLio.Client.API.Data.Model;
using TalraLio.Services.Common.Model.Deadline;

namespace TalraLio.Client.API.Converters
{
    public class DeadlineStateActionConverter : IFullModelConverter<DeadlineStateAction, DeadlineStateAction, StateAction>
    {
        private readonly IMapper _typeMapper;

        public DeadlineStateActionConverter(IMapper mapper)
        {
            // A null mapper fails at construction instead of on the first conversion.
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public DeadlineStateAction ToDataModel(StateAction serviceModel)
        {
            DeadlineStateAction dataModel = _typeMapper.Map<StateAction, DeadlineStateAction>(serviceModel);

            // Each reason is mapped to a new entity and linked in both directions, so the action
            // lists the reason and the reason lists the action. This relies on AssociatedReasons,
            // Reasons and Actions all being non-null.
            foreach (ChangeReason reason in serviceModel.AssociatedReasons)
            {
                DeadlineChangeReason associatedReason = _typeMapper.Map<ChangeReason, DeadlineChangeReason>(reason);

                dataModel.Reasons.Add(associatedReason);
                associatedReason.Actions.Add(dataModel);
            }

            return dataModel;
        }

        public StateAction ToServiceModel(DeadlineStateAction dataModel)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<DeadlineStateAction> ToDataModels(IEnumerable<StateAction> serviceModels)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<DeadlineStateAction> ToApiModels(IEnumerable<DeadlineStateAction> dataModels)
        {
            throw new NotSupportedException();
        }

        public DeadlineStateAction ToApiModel(DeadlineStateAction model)
        {
            throw new NotSupportedException();
        }

        public DeadlineStateAction ToDataModel(DeadlineStateAction apiModel)
        {
            throw new NotSupportedException();
        }
    }
}
