/*
 * Stores window and display settings from the API layer, inserting or updating one local record
 * per setting by Id and committing them all with one Save.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers
{
    using ModelType = Data.Model.UISettings;
    using ApiModelType = Model.UISettings;

    internal class UISettingsWorker : WorkerBase<ModelType, ApiModelType>, IUISettingsWorker
    {
        public UISettingsWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider) 
            : base(uowProvider, converterProvider)
        {
        }

        public void Update(IEnumerable<ApiModelType> settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // An empty collection still opens the unit of work and saves with no changes.
            using (var uow = GetUnitOfWork(true))
            {
                var repo = uow.GetRepository<ModelType>();
                foreach (var uiSetting in settings)
                {
                    var dataModel = repo.GetById(uiSetting.Id);
                    // An Id with no stored record gets a fresh entity, which AddOrUpdate below
                    // then inserts; every field is overwritten from the incoming setting either
                    // way.
                    if (dataModel == null)
                    {
                        dataModel = new ModelType { Id = uiSetting.Id };
                    }

                    dataModel.WindowX = uiSetting.WindowX;
                    dataModel.WindowY = uiSetting.WindowY;
                    dataModel.AlwaysOnTop = uiSetting.AlwaysOnTop;
                    dataModel.WindowSize = uiSetting.WindowSize;
                    dataModel.Height = uiSetting.Height;
                    dataModel.Width = uiSetting.Width;
                    dataModel.Maximized = uiSetting.Maximized;
                    dataModel.MiniMode = uiSetting.MiniMode;

                    repo.AddOrUpdate(dataModel);
                }
                // Save runs once after the loop, so the records are committed together rather than
                // one at a time.
                uow.Save();
            }
        }      
    }
}
