/*
 * Copies a user between the data model and the API model, renaming two fields on the way: the data
 * Id becomes UserGuid and DepartmentGuid becomes DepartmentId, and the reverse method undoes both.
 */
using System;

namespace TalraLio.Client.API.Converters
{
    public class UserConverter : IModelConverter<Data.Model.User, Model.User>
    {
        /// <summary>
        /// No null check, so a null model throws NullReferenceException at the first property read.
        /// </summary>
        public Model.User ToApiModel(Data.Model.User model)
        {
            return new Model.User()
            {
                DisplayName = model.DisplayName,
                DepartmentId = model.DepartmentGuid,
                DepartmentName = model.DepartmentName,
                UserGuid = model.Id,
                FirstName = model.FirstName,
                LastName = model.LastName,
                Type = model.Type,
                UserEmails = model.UserEmails
            } ;
        }

        /// <summary>
        /// Same rule in reverse: a null input throws NullReferenceException.
        /// </summary>
        public Data.Model.User ToDataModel(Model.User serviceModel)
        {
            return new Data.Model.User()
            {
                DisplayName = serviceModel.DisplayName,
                DepartmentGuid = serviceModel.DepartmentId,
                DepartmentName = serviceModel.DepartmentName,
                Id = serviceModel.UserGuid,
                FirstName = serviceModel.FirstName,
                LastName = serviceModel.LastName,
                Type = serviceModel.Type,
                UserEmails = serviceModel.UserEmails
            } ;
        }
    }
}
