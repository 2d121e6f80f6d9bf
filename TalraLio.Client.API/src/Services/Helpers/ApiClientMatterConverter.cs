/*
 * Turns profile clients and matters from the REST task service into API DataValue lists, then into
 * data-layer DataValue objects. Clients and matters are told apart by SourceId, and a matter
 * points to its client through ParentId. Each Select is deferred, so the lambdas run only when the
 * result is enumerated, and they run again on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Models.Profile;

namespace TalraLio.Client.API.Services.Helpers
{
    public class ApiClientMatterConverter : IApiClientMatterConverter
    {
        /// <summary>
        /// Fixed ids stamped into SourceId. The client id marks client entries, and
        /// MatterDataSourceId marks matter entries.
        /// </summary>
        internal static readonly Guid ClientDataSourceId = new Guid("{AD251AA2-6E25-4B12-9DCF-A34D1D5E96EC}");
        internal static readonly Guid MatterDataSourceId = new Guid("{2F164346-6EA4-4DBF-9665-8C851CD7AC5E}");

        /// <summary>
        /// Order is the item's zero-based position in the input, so the third client gets Order 2.
        /// Clients are top-level, so ParentId is an empty string rather than null.
        /// </summary>
        public IEnumerable<DataValue> ToApiModel(IEnumerable<Rest.Client.Tasks.Models.Profile.Client> dataValues)
        {
            return dataValues.Select((item, i) => new DataValue
                                                  {
                                                      Id = item.Id,
                                                      IdType = 0,
                                                      SourceId = ClientDataSourceId,
                                                      Value = item.Value,
                                                      Order = i,
                                                      Local = false,
                                                      ParentId = string.Empty
                                                  });
        }

        /// <summary>
        /// Every matter gets clientId as its ParentId, which ties the whole batch to a single
        /// client. Order restarts at 0 for each call.
        /// </summary>
        public IEnumerable<DataValue> ToApiModel(string clientId, IEnumerable<Matter> dataValues)
        {
            return dataValues.Select((item, i) => new DataValue
                                                  {
                                                      Id = item.Id,
                                                      IdType = 0,
                                                      SourceId = MatterDataSourceId,
                                                      Value = item.Value,
                                                      Order = i,
                                                      Local = false,
                                                      ParentId = clientId
                                                  });
        }

        /// <summary>
        /// A field-for-field copy into the data-layer type; no value is changed.
        /// </summary>
        public IEnumerable<Data.Model.DataValue> ToDataModel(IEnumerable<DataValue> dataValues)
        {
            return dataValues.Select(item => new Data.Model.DataValue
                                             {
                                                 Id = item.Id,
                                                 IdType = item.IdType,
                                                 SourceId = item.SourceId,
                                                 Value = item.Value,
                                                 Order = item.Order,
                                                 Local = item.Local,
                                                 ParentId = item.ParentId
                                             });
        }
    }
}
