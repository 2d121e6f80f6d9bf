/*
 * Reads the single stored SiteData record and converts it to its API model, returning null when
 * none is stored.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;

namespace TalraLio.Client.API.Services.Workers
{
    using ModelType = Data.Model.SiteData;
    using ApiModelType = Model.SiteData;
    internal class SiteDataWorker : WorkerBase<ModelType, ApiModelType>, ISiteDataWorker
    {
        public SiteDataWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider)
            : base(uowProvider, converterProvider)
        {
        }
       
        public ApiModelType GetSingle()
        {
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork())
            {
                try
                {
                    // SingleOrDefault returns null for zero rows and throws
                    // InvalidOperationException for two or more. The catch below turns that
                    // exception into an ApplicationException reporting more than one record. A
                    // single row is converted and returned.
                    ModelType siteDataFromDb = uow.GetRepository<ModelType>().GetAll().SingleOrDefault();
                    if (siteDataFromDb != null)
                    {
                        return DataToApiModel(siteDataFromDb);
                    }
                }
                catch (InvalidOperationException)
                {
                    throw new ApplicationException("More than one SiteData object was found in the local database");
                }

                return null;
            }
        }
    }
}
