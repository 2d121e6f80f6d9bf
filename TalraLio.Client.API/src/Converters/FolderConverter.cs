/*
 * Converts folders between the data model and the API model, throwing ArgumentNullException on a
 * null input in either direction. The integer Type and the TalraLioFolderType enum are cast into
 * each other. Notification settings are flattened into one flag on the way out and rebuilt on the
 * way back.
 */
namespace TalraLio.Client.API.Converters
{
    using System;
    using Data.Model;
    using TalraLio.NetCommon;

    public class FolderConverter : IModelConverter<Folder, Model.Folder>
    {
        public Model.Folder ToApiModel(Folder model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // ReceiveNotifications reads as (settings present and set) or (Id equals
            // PelriRo.Folders.Alerts), because && binds tighter than ||. With null settings the
            // flag is true only for that folder, and for that folder it is true whatever the
            // settings say. The enum cast does not check the value, so an unnamed integer passes
            // through unchanged.
            return new Model.Folder
            {
                Id = model.Id,
                ParentId = model.ParentId,
                OwnerId = model.OwnerId,
                Name = model.Name,
                Order = model.Order,
                Visible = model.Visible,
                FolderType = (TalraLioFolderType) model.Type,
                IsUserFolder = model.IsUserFolder,
                ReceiveNotifications = model.FolderNotificationSettings != null && model.FolderNotificationSettings.ReceiveNotifications || model.Id == PelriRo.Folders.Alerts,
                IsExpanded = model.IsExpanded
            };
        }

        public Folder ToDataModel(Model.Folder apiModel)
        {
            if (apiModel == null)
            {
                throw new ArgumentNullException(nameof(apiModel));
            }

            // A FolderNotificationSettings is always created, keyed by the folder Id. The data
            // folder built here therefore always carries settings, even when ReceiveNotifications
            // is false.
            return new Folder
            {
                Id = apiModel.Id,
                ParentId = apiModel.ParentId,
                OwnerId = apiModel.OwnerId,
                Name = apiModel.Name,
                Order = apiModel.Order,
                Visible = apiModel.Visible,
                Type = (int) apiModel.FolderType,
                IsUserFolder = apiModel.IsUserFolder,
                FolderNotificationSettings = new FolderNotificationSettings
                {
                    Id = apiModel.Id,
                    ReceiveNotifications = apiModel.ReceiveNotifications,
                },
                IsExpanded = apiModel.IsExpanded,
            };
        }
    }
}
