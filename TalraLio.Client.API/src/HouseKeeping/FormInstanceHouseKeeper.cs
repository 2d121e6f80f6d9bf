/*
 * Deletes cached FormInstance rows whose LastAccessed is older than a configured number of days,
 * 31 unless the "HouseKeepFormsAfterDays" app setting gives another value. It logs the count and
 * saves once when anything was removed.
 */
using System;
using System.Linq;
using System.Threading;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.HouseKeeping
{
    internal class FormInstanceHouseKeeper : IHouseKeeping
    {
        public const string HouseKeepFormsAfterDays = "HouseKeepFormsAfterDays";

        private readonly IUnitOfWorkProvider _uowProvider;
        private readonly ILogger _logger;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        
        private readonly int _numberOfDaysBeforeHouseKeep;

        public FormInstanceHouseKeeper(IUnitOfWorkProvider uowProvider,
            ILogger logger,
            IConfigEditor configEditor,
            IDateTimeWrapper dateTimeWrapper)
        {
            _uowProvider = uowProvider;
            _logger = logger;
            _dateTimeWrapper = dateTimeWrapper;
            _numberOfDaysBeforeHouseKeep = configEditor.GetAppSetting(HouseKeepFormsAfterDays, 31);
        }

        public bool IsReady => true;

        public void Process(CancellationToken cancellationToken)
        {
            using (var unitOfWork = _uowProvider.GetUnitOfWork(true, true))
            {

                // Math.Abs makes a negative setting act like its positive value. With -10 or 10
                // and UtcNow at noon on day 40, the cutoff is noon on day 30, and rows last
                // accessed before it are deleted.
                var dateToRemoveFrom = _dateTimeWrapper.UtcNow.AddDays((Math.Abs(_numberOfDaysBeforeHouseKeep)) * -1);
                var repo = unitOfWork.GetRepository<FormInstance>();
                var householdEfilings = repo.GetAll().Where(t => t.LastAccessed < dateToRemoveFrom);

                // Nothing is logged or saved when no row is older than the cutoff.
                if (householdEfilings.Any())
                {
                    _logger.Info($"{householdEfilings.Count()} form instances house kept from cache due to not being accessed in the last {_numberOfDaysBeforeHouseKeep} days");

                    foreach (var householdEfiling in householdEfilings)
                    {
                        repo.Delete(householdEfiling);
                    }

                    unitOfWork.Save();
                }
                
            }
        }
    }
}
