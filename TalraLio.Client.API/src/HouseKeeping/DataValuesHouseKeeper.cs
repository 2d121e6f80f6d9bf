/*
 * Trims locally stored DataValue rows so each parent keeps at most a configured number, 20 unless
 * the "MaximumLocalMruValues" app setting gives another value. Process handles the empty-id root
 * group first, then each distinct parent id, and saves the unit of work once, only if some group
 * lost rows. RemoveDataValuesForParent does the deletion and reports whether it removed anything.
 */
using System;
using System.Linq;
using System.Threading;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.HouseKeeping
{
    internal class DataValuesHouseKeeper : IHouseKeeping
    {
        public const string MaxMruValueAppSetting = "MaximumLocalMruValues";

        private readonly IUnitOfWorkProvider _uowProvider;
        private readonly ILogger _logger;
        private readonly int _maximumLocalDataValues;

        public DataValuesHouseKeeper(IUnitOfWorkProvider uowProvider, ILogger logger, IConfigEditor configEditor)
        {
            _uowProvider = uowProvider;
            _logger = logger;
            _maximumLocalDataValues = configEditor.GetAppSetting(MaxMruValueAppSetting, 20);
        }

        public bool IsReady => true;

        public void Process(CancellationToken cancellationToken)
        {
            using (IUnitOfWork unitOfWork = _uowProvider.GetUnitOfWork(true, true))
            {
                var dataValueRepo = unitOfWork.GetRepository<DataValue>();

                // Get all DataValues inside a secondary list and group them by ParentId
                var uniqueParentIds = dataValueRepo.GetAll()
                    .Where(x => x.ParentId != string.Empty)
                    .GroupBy(y => y.ParentId)
                    .Select(z => z.Key);

                // Handle string.empty (Root Objects EG Recents, MRU_FirstName, etc) separately
                var hasChanges = RemoveDataValuesForParent(String.Empty, dataValueRepo);

                // Enumerating uniqueParentIds here runs its query; the empty parent id was
                // filtered out of it because it was already processed just above.
                foreach (var parentId in uniqueParentIds)
                {
                    if (RemoveDataValuesForParent(parentId, dataValueRepo))
                    {
                        hasChanges = true;
                    }
                }

                if (hasChanges)
                {
                    unitOfWork.Save();
                }
            }
        }

        /// <summary>
        /// Returns true only when rows were deleted, which is what decides whether Process saves.
        /// </summary>
        private bool RemoveDataValuesForParent(string parentId, IRepository<DataValue> repo)
        {
            // Note: This needs to be external due to EntityFramework only processing the queries when they're enumerated

            var queryToSelectSkippedPastMaximumValues = repo.GetAll().Where(x => x.Local && x.ParentId == parentId)
                .OrderBy(x => x.Order).Skip(_maximumLocalDataValues);

            // Only rows with Local set are counted, sorted by Order ascending, and the first limit
            // rows are kept. With a limit of 20 and 25 local rows for parent "A", Skip yields the
            // 5 with the highest Order, and those are deleted.
            if (queryToSelectSkippedPastMaximumValues.Any())
            {
                repo.DeleteAll(queryToSelectSkippedPastMaximumValues);
                return true;
            }

            return false;
        }
    }
}
