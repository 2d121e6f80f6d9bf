/*
 * Refreshes a report graph for a locale, over the default or an explicit date range, and then
 * reads the graph, its views and their paged items. It also reads or replaces the settings graph
 * items.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IReportService : IClientService
    {
        void UpdateReportGraph(Guid reportId, int locale);

        void UpdateReportGraph(Guid reportId, DateTimeOffset startDate, DateTimeOffset endDate, int locale);

        ReportGraph GetReport(Guid reportId);

        ICollection<GraphView> GetReportViews(Guid reportId);

        /// <summary>
        /// page and pageSize pick one slice, and totalCount reports the size of the whole view;
        /// with pageSize 20 and totalCount 45 there are three pages.
        /// </summary>
        ICollection<GraphItem> GetGraphItemsForView(Guid reportId, Guid viewId, int page, int pageSize, out int totalCount);

        ICollection<SettingsGraphItem> GetSettingsGraphItemsForView();

        void UpdateSettingsGraphItems(IEnumerable<SettingsGraphItem> settingsGraphItems);

        ICollection<SettingsGraphItem> GetCurrentSettingsGraphItems();
    }
}
