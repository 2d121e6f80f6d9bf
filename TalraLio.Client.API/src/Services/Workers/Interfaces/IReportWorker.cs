/*
 * Declares an internal report worker over data and API report graphs. It updates a report from the
 * service model and reads a report and its views. It pages the graph items of a view, returning
 * the total count through an out parameter. It also reads all or current settings graph items and
 * updates them.
 */
namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using System;
    using System.Collections.Generic;
    using TalraLio.Client.API.Model;

    internal interface IReportWorker : IWorkerBase<TalraLio.Client.API.Data.Model.ReportGraph, TalraLio.Client.API.Model.ReportGraph>
    {
        void UpdateReport(TalraLio.Services.Common.Model.ReportGraph reportGraph);
        ReportGraph GetReport(Guid reportId);
        ICollection<GraphView> GetReportViews(Guid reportId);
        ICollection<GraphItem> GetGraphItemsForView(Guid reportId, Guid viewId, int page, int pageSize, out int totalCount);

        ICollection<SettingsGraphItem> GetAllSettingsGraphItems();
        ICollection<SettingsGraphItem> GetCurrentSettingsGraphItems();

        void UpdateSettingsGraphItems(IEnumerable<TalraLio.Client.API.Model.SettingsGraphItem> items);
    }
}
