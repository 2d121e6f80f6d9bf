/*
 * Copies a user activity between the data-layer model and the API model, property by property, in
 * both directions. The same seven properties are mapped each way. Each call builds a new object,
 * and nothing is kept between calls.
 */
namespace TalraLio.Client.API.Converters
{
    using System;
    using TalraLio.Client.API.Data.Model;
    using Model;

    /// <summary>
    /// Converts <see cref="DataModel"/> to <see cref="ApiModel"/>; and vice versa.
    /// </summary>
    public class UserActivityConverter : IModelConverter<Data.Model.UserActivity, Client.API.Model.UserActivity>
    {
        /// <summary>
        /// The properties are read without a check, so a null model raises NullReferenceException.
        /// </summary>
        public Client.API.Model.UserActivity ToApiModel(Data.Model.UserActivity model)
        {
            return new Client.API.Model.UserActivity
            {
                Action = model.Action,
                ActionDate = model.ActionDate,
                ClientInstanceId = model.ClientInstanceId,
                Id = model.Id,
                UserId = model.UserId,
                ApplicationId = model.ApplicationId,
                SessionId = model.SessionId
            };
        }
        
        /// <summary>
        /// The reverse of ToApiModel over the same seven properties; any property outside them is
        /// left at its default on the new object.
        /// </summary>
        public Data.Model.UserActivity ToDataModel(Client.API.Model.UserActivity apiModel)
        {
            return new Data.Model.UserActivity
            {
                Action = apiModel.Action,
                ActionDate = apiModel.ActionDate,
                ClientInstanceId = apiModel.ClientInstanceId,
                Id = apiModel.Id,
                UserId = apiModel.UserId,
                ApplicationId = apiModel.ApplicationId,
                SessionId = apiModel.SessionId
            };
        }
    }

}
