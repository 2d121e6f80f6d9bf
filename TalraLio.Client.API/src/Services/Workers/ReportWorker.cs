/*
 * Reads locally stored report graphs, their ordered views, paged graph items and per-group
 * settings items, and replaces them when a new report arrives. Each public read opens its own unit
 * of work, looks up rows by key and maps the entities to API models with Map. UpdateReport maps an
 * incoming report to entities and swaps view and key names for language texts found by id. It then
 * deletes the stored report tree, adds the new one and rebuilds the settings items against the new
 * graph items. UpdateReport and UpdateSettingsGraphItems both hold one static lock, so these
 * rebuilds never interleave.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.API.Extensions;
using TalraLio.Services.Common.Model;
using TalraLio.Client.API.Mapping;
using GraphItemType = TalraLio.Client.API.Constants.Reports.GraphItemType;

namespace TalraLio.Client.API.Services.Workers
{
    internal class ReportWorker : WorkerBase<Data.Model.ReportGraph, Model.ReportGraph>, IReportWorker
    {
        /// <summary>
        /// Static, so it is shared by every ReportWorker instance. UpdateReport calls
        /// UpdateSettingsGraphItems while holding it; a C# lock can be re-entered by the same
        /// thread, so this nested call does not block.
        /// </summary>
        private static readonly object _updateLock = new object();

        public ReportWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider)
          : base(uowProvider, converterProvider)
        {
            // Runs on every construction, before any Map call that this worker's methods make.
            DataMapperManager.Initialise();
        }

        public Model.ReportGraph GetReport(Guid reportId)
        {
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork())
            {
                IRepository<Data.Model.ReportGraph> repository = unitOfWork.GetRepository<Data.Model.ReportGraph>();
                // The key is the report id alone. A missing report gives null rather than an empty
                // model.
                Data.Model.ReportGraph byId = repository.GetById(new object[1] { reportId });
                if (byId == null)
                    return null;
                return byId.Map<Data.Model.ReportGraph, Model.ReportGraph>();
            }
        }

        public ICollection<Model.GraphView> GetReportViews(Guid reportId)
        {
            List<Model.GraphView> reportViews = new List<Model.GraphView>();
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork())
            {
                IRepository<Data.Model.ReportGraph> repository = unitOfWork.GetRepository<Data.Model.ReportGraph>();
                Data.Model.ReportGraph byId = repository.GetById(new object[]
                {
                    reportId
                });
                if (byId != null)
                {
                    // Views are returned sorted by Order. An unknown report gives an empty list,
                    // not null.
                    IOrderedEnumerable<Data.Model.GraphView> orderedEnumerable = byId.Views.OrderBy(x => x.Order);
                    reportViews = orderedEnumerable.Select(x => x.Map<Data.Model.GraphView, Model.GraphView>()).ToList();
                }
            }
            return reportViews;
        }

        public ICollection<Model.GraphItem> GetGraphItemsForView(
          Guid reportId,
          Guid viewId,
          int page,
          int pageSize,
          out int totalCount)
        {
            totalCount = 0;
            ICollection<Model.GraphItem> graphItemsForView = new Collection<Model.GraphItem>();
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork())
            {
                IRepository<Data.Model.GraphView> repository = unitOfWork.GetRepository<Data.Model.GraphView>();
                // The key holds two values, passed in the order viewId then reportId.
                Data.Model.GraphView byId = repository.GetById(new object[]
                {
                    viewId,
                    reportId
                });
                if (byId != null)
                {
                    if (byId.GraphItems != null)
                    {
                        ICollection<Data.Model.GraphItem> graphItems = byId.GraphItems;
                        // The total counts every item in the view before paging, so callers can
                        // work out the number of pages.
                        totalCount = graphItems.Count;
                        // Items with no settings item get the view's item count as their first
                        // sort key, so they come after those that have one, ordered by SortOrder
                        // within each group. Page is 1-based: page 2 with pageSize 10 skips 10
                        // items and takes the next 10.
                        IEnumerable<Data.Model.GraphItem> queryable = graphItems.OrderBy(x => x.SettingsGraphItem == null ? graphItems.Count : x.SettingsGraphItem.SortOrder).ThenBy(x => x.SortOrder).Skip((page - 1) * pageSize).Take(pageSize);
                        graphItemsForView = queryable.Select(x => x.Map<Data.Model.GraphItem, Model.GraphItem>()).ToList();
                    }
                }
            }
            return graphItemsForView;
        }

        public ICollection<Model.SettingsGraphItem> GetAllSettingsGraphItems()
        {
            ICollection<Model.SettingsGraphItem> allSettingsGraphItems = new Collection<Model.SettingsGraphItem>();
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork())
            {
                IRepository<Data.Model.GraphView> repository = unitOfWork.GetRepository<Data.Model.GraphView>();
                // Gathers only Grid-type items from every stored view, one sequence per view.
                List<IEnumerable<Data.Model.GraphItem>> list = repository.GetAll().Select<Data.Model.GraphView,
                                                                                         IEnumerable<Data.Model.GraphItem>>
                                                                   (x => x.GraphItems.Where(item => item
                                                                                                   .GraphItemType ==
                                                                                               (int)GraphItemType
                                                                                                  .Grid)).ToList();
                if (list.Count > 0)
                {
                    List<Data.Model.GraphItem> source = new List<Data.Model.GraphItem>();
                    // Flattens the per-view sequences into one list.
                    list.ForEach(new Action<IEnumerable<Data.Model.GraphItem>>(source.AddRange));
                    IEnumerable<Model.SettingsGraphItem> enumerable = source
                        .Select(x => x.Map<Data.Model.GraphItem, Model.SettingsGraphItem>());
                    // Keeps one settings item per GroupId, the first one met, so a group shared by
                    // several views appears once.
                    allSettingsGraphItems = enumerable.GroupBy(x => x.GroupId).Select(x => x.First()).ToList();
                }
            }
            return allSettingsGraphItems;
        }

        public ICollection<Model.SettingsGraphItem> GetCurrentSettingsGraphItems()
        {
            ICollection<Model.SettingsGraphItem> items = new Collection<Model.SettingsGraphItem>();
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork())
            {
                IRepository<Data.Model.SettingsGraphItem> repository = unitOfWork.GetRepository<Data.Model.SettingsGraphItem>();
                List<Data.Model.SettingsGraphItem> list = repository.GetAll().ToList();
                if (list.Count > 0)
                    items = list.Select(x => x.Map<Data.Model.SettingsGraphItem, Model.SettingsGraphItem>()).ToList();
            }
            // Duplicates are removed by GroupId, and the result is then sorted by SortOrder. An
            // empty repository gives an empty list.
            return items.GroupBy(x => x.GroupId).Select(x => x.First()).OrderBy(x => x.SortOrder).ToList();
        }

        public void UpdateReport(TalraLio.Services.Common.Model.ReportGraph reportGraph)
        {
            lock (_updateLock)
            {
                Data.Model.ReportGraph localReportGraph = reportGraph.Map<TalraLio.Services.Common.Model.ReportGraph, Data.Model.ReportGraph>();
                // Localisation happens before the report is saved, so the stored view and key
                // names are the translated ones.
                this.LocaliseGraphViewNames(localReportGraph.Views);
                // The old tree with the same Id is removed first, so adding the new one replaces
                // it instead of colliding with it.
                this.ClearLocalReport(localReportGraph.Id);
                using (IUnitOfWork unitOfWork = this.GetUnitOfWork(true, false))
                {
                    IRepository<Data.Model.ReportGraph> repository = unitOfWork.GetRepository<Data.Model.ReportGraph>();
                    repository.Add(localReportGraph);
                    unitOfWork.Save();
                }

                // Passing null makes the rebuild reuse the sort orders already stored and match
                // them against the graph items just saved.
                this.UpdateSettingsGraphItems(null);
            }
        }

        /// <summary>
        /// Deletes from the leaves upward: key values for each item, then each view's items, then
        /// the views, then the report itself. Each collection is copied with ToList before
        /// deletion, so the loops never run over a collection that is being changed.
        /// </summary>
        private void ClearLocalReport(Guid reportId)
        {
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork(true, false))
            {
                IRepository<Data.Model.ReportGraph> reportRepository = unitOfWork.GetRepository<Data.Model.ReportGraph>();
                Data.Model.ReportGraph byId = reportRepository.GetById(new object[]
                {
                    reportId
                });
                if (byId != null)
                {
                    foreach (Data.Model.GraphView graphView in byId.Views.ToList())
                    {
                        foreach (Data.Model.GraphItem graphItem in graphView.GraphItems.ToList())
                        {
                            IRepository<Data.Model.GraphKeyValue> keyValueRepository = unitOfWork.GetRepository<Data.Model.GraphKeyValue>();
                            keyValueRepository.DeleteAll(graphItem.KeyValues.ToList());
                        }

                        IRepository<Data.Model.GraphItem> graphItemRepository = unitOfWork.GetRepository<Data.Model.GraphItem>();
                        graphItemRepository.DeleteAll(graphView.GraphItems.ToList());
                    }

                    IRepository<Data.Model.GraphView> graphViewRepository = unitOfWork.GetRepository<Data.Model.GraphView>();
                    graphViewRepository.DeleteAll(byId.Views.ToList());
                    reportRepository.Delete(byId);
                }

                // Save runs even when no report was found. In that case nothing has been deleted.
                unitOfWork.Save();
            }
        }

        public void UpdateSettingsGraphItems(IEnumerable<Model.SettingsGraphItem> items)
        {
            lock (_updateLock)
            {
                using (IUnitOfWork unitOfWork = this.GetUnitOfWork(true, false))
                {
                    IRepository<Data.Model.SettingsGraphItem> repository = unitOfWork.GetRepository<Data.Model.SettingsGraphItem>();
                    // This query is captured before the new items are computed, and its rows are
                    // only deleted after that computation.
                    IQueryable<Data.Model.SettingsGraphItem> all = repository.GetAll();
                    IRepository<Data.Model.GraphItem> graphItemRepository = unitOfWork.GetRepository<Data.Model.GraphItem>();
                    List<Data.Model.GraphItem> allGraphItems = graphItemRepository.GetAll().ToList();
                    List<Data.Model.SettingsGraphItem> updatedItems;
                    // With null, the current stored settings items are the source of the sort
                    // orders. Otherwise the supplied models are mapped to entities.
                    if (items == null)
                        updatedItems = repository.GetAll().ToList();
                    else
                        updatedItems = items.Select(x => x.Map<Model.SettingsGraphItem, Data.Model.SettingsGraphItem>()).ToList();
                    // The replacement list is built before the delete, because the null case reads
                    // from the same table.
                    List<Data.Model.SettingsGraphItem> itemsToUpdate = this.GetItemsToUpdate(allGraphItems, updatedItems);
                    repository.DeleteAll(all);
                    // The whole settings table is replaced. Any group with no matching graph item
                    // is dropped.
                    repository.Add(itemsToUpdate);
                    unitOfWork.Save();
                }
            }
        }

        private List<Data.Model.SettingsGraphItem> GetItemsToUpdate(IEnumerable<Data.Model.GraphItem> allGraphItems, IEnumerable<Data.Model.SettingsGraphItem> updatedItems)
        {
            // Each graph item is paired with the updated items in its GroupId, and graph items
            // with no match are skipped. The new row takes Id, GroupId and Name from the graph
            // item and SortOrder from the first match. For example, graph items A and B in group G
            // with an updated G item of SortOrder 3 give two rows, both with SortOrder 3, under
            // the Ids of A and B.
            return allGraphItems.Select(graphItem => new
            {
                graphItem = graphItem,
                affected = updatedItems.Where(x => x.GroupId == graphItem.GroupId).ToList()
            }).Where(a => a.affected.Any()).Select(a => new Data.Model.SettingsGraphItem()
            {
                Id = a.graphItem.Id,
                GroupId = a.graphItem.GroupId,
                Name = a.graphItem.Name,
                SortOrder = a.affected.First().SortOrder,
                GraphItem = a.graphItem
            }).ToList();
        }

        /// <summary>
        /// Only the in-memory entities are changed here. The unit of work is used just to read
        /// language texts.
        /// </summary>
        private void LocaliseGraphViewNames(IEnumerable<Data.Model.GraphView> graphViews)
        {
            using (IUnitOfWork unitOfWork = this.GetUnitOfWork())
            {
                IRepository<Data.Model.LanguageText> repository = unitOfWork.GetRepository<Data.Model.LanguageText>();
                foreach (Data.Model.GraphView graphView in graphViews)
                {
                    ReportWorker.LocaliseGraphKeyValueNames(graphView.GraphItems, repository);
                    // The view name is looked up by the view's Id. A missing or empty text leaves
                    // the name as it was.
                    string languageText = ReportWorker.GetLanguageText(graphView.Id, repository);
                    if (!string.IsNullOrEmpty(languageText))
                        graphView.Name = languageText;
                }
            }
        }

        private static void LocaliseGraphKeyValueNames(
          IEnumerable<Data.Model.GraphItem> graphItems,
          IRepository<Data.Model.LanguageText> languagesTextRepo)
        {
            // Each key value's name is looked up by its KeyId, and a translation replaces KeyName
            // only when it is non-empty.
            graphItems.ForEach<Data.Model.GraphItem>(graphItem => graphItem.KeyValues.ForEach<Data.Model.GraphKeyValue>(keyValue =>
            {
                string languageText = ReportWorker.GetLanguageText(keyValue.KeyId, languagesTextRepo);
                if (string.IsNullOrEmpty(languageText))
                    return;
                keyValue.KeyName = languageText;
            }));
        }

        private static string GetLanguageText(Guid id, IRepository<Data.Model.LanguageText> languagesTextRepo)
        {
            Data.Model.LanguageText byId = languagesTextRepo.GetById(new object[] { id });
            // A missing text row gives an empty string, which the callers treat as having no
            // translation.
            return byId == null ? string.Empty : byId.Text;
        }
    }
}
