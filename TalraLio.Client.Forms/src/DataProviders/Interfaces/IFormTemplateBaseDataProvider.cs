/*
 * Extends the data provider contract with the author and work type that a form-template lookup
 * filters by, both settable before data is requested.
 */
namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    using System;

    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Model.Profiling;
    using TalraLio.Client.Common.Infrastructure.Forms;

    public interface IFormTemplateBaseDataProvider : IDataProvider
    {
        Guid Author { get; set; }

        WorkType WorkType { get; set; }
    }
}
