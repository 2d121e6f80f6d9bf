/*
 * Fetches report graphs from the hub service and hands them to the report worker for storage.
 * Stored reports, views, paged graph items and settings items are then read and written through
 * the same worker. The two update overloads differ only in the hub call, whole report or a date
 * range. Each one goes through one helper that wraps every failure in an API exception with a
 * fixed message and passes it to the logger.
 */
#region Using Directives

using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using ReportGraph = TalraLio.Client.API.Model.ReportGraph;
using GraphItem = TalraLio.Client.API.Model.GraphItem;
using GraphView = TalraLio.Client.API.Model.GraphView;
using SettingsGraphItem = TalraLio.Client.API.Model.SettingsGraphItem;

#endregion

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// The report worker is also passed to the base service together with the task factory.
    /// </summary>
    internal class ReportService : BaseService<Data.Model.ReportGraph, Model.ReportGraph>, IReportService, IClientService
    {
        readonly ILogger _logger;
        readonly IHubServiceProvider _hubServiceProvider;
        readonly IReportWorker _reportWorker;

        public ReportService(IHubServiceProvider hubServiceProvider, ILogger logger, IReportWorker reportWorker, TaskFactory taskFactory)
            : base(reportWorker, taskFactory)
        {
            _logger = logger;
            _reportWorker = reportWorker;
            _hubServiceProvider = hubServiceProvider;
        }

        /// <summary>
        /// Update the report from the Service Layer
        /// </summary>
        /// <param name="reportId">The report reference.</param>
        /// <param name="locale">The locale.</param>
        public void UpdateReportGraph(Guid reportId, int locale)
        {
            // The hub call is wrapped in a delegate so UpdateReport can run it inside its try
            // block.
            UpdateReport(() => _hubServiceProvider.GetInstance().GetReportGraph(reportId, locale));
        }

        public void UpdateReportGraph(Guid reportId, DateTimeOffset startDate, DateTimeOffset endDate, int locale)
        {
            // Same flow as the overload above, but the hub returns the graph limited to the given
            // start and end dates.
            UpdateReport(() => _hubServiceProvider.GetInstance().GetReportGraphEx(reportId, startDate, endDate, locale));
        }

        /// <summary>
        /// Gets the report.
        /// </summary>
        /// <param name="reportId">The report reference.</param>
        public ReportGraph GetReport(Guid reportId)
        {
            return _reportWorker.GetReport(reportId);
        }

        public ICollection<GraphView> GetReportViews(Guid reportId)
        {
            return _reportWorker.GetReportViews(reportId);
        }

        /// <summary>
        /// Gets the report items.
        /// </summary>
        /// <param name="reportId">The report reference.</param>
        /// <param name="viewId">The view reference</param>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">The page size.</param>
        /// <param name="totalCount">The total count.</param>
        public ICollection<GraphItem> GetGraphItemsForView(Guid reportId, Guid viewId, int page, int pageSize, out int totalCount)
        {
            // totalCount is set by the worker from its out parameter, so callers can work out how
            // many pages exist.
            return _reportWorker.GetGraphItemsForView(reportId, viewId, page, pageSize, out totalCount);
        }

        public ICollection<SettingsGraphItem> GetSettingsGraphItemsForView()
        {
            return _reportWorker.GetAllSettingsGraphItems();
        }

        public ICollection<SettingsGraphItem> GetCurrentSettingsGraphItems()
        {
            return _reportWorker.GetCurrentSettingsGraphItems();
        }

        public void UpdateSettingsGraphItems(IEnumerable<SettingsGraphItem> settingsGraphItems)
        {
            _reportWorker.UpdateSettingsGraphItems(settingsGraphItems);
        }

        /// <summary>
        /// Invokes the delegate and stores its result in a single try. A failure in either the hub
        /// call or the worker update is reported with the same message. There is no separate catch
        /// for API exceptions here, so those are passed to ToApiException too.
        /// </summary>
        private void UpdateReport(Func<TalraLio.Services.Common.Model.ReportGraph> serviceCall)
        {
            try
            {
                _reportWorker.UpdateReport(serviceCall.Invoke());
            }
            catch (Exception exc)
            {
                throw exc.ToApiException("An error occurred when trying to retrieve the report", _logger);
            }
        }
    }
}
