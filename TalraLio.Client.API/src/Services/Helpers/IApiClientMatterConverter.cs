/*
 * Converts REST profile clients and matters into API data values, matters needing their client's
 * id, and converts API data values into data-model data values.
 */
using System.Collections.Generic;
using AutoMapper;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Models.Profile;
using TalraLio.Services.Common.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    public interface IApiClientMatterConverter
    {
        IEnumerable<Model.DataValue> ToApiModel(IEnumerable<Rest.Client.Tasks.Models.Profile.Client> dataValues);
        IEnumerable<Model.DataValue> ToApiModel(string clientId, IEnumerable<Rest.Client.Tasks.Models.Profile.Matter> dataValues);
        IEnumerable<Data.Model.DataValue> ToDataModel(IEnumerable<Model.DataValue> dataValues);
    }
}
