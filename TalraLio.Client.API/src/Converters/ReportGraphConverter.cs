using TalraLio.Client.API.Configuration;

using System;
using TalraLio.Client.API.Mapping;
using model = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    using DataModel = Data.Model;

    /// <summary>
    /// Converter for ReportGraphConverter to/from the api model
    /// </summary>
    public class ReportGraphConverter :
        IModelConverter<DataModel.ReportGraph, model.ReportGraph>
    {
        /// <summary>
        /// Converts the ReportGraph from a Client API model to it's corresponding domain model
        /// </summary>
        public DataModel.ReportGraph ToDataModel(model.ReportGraph serviceModel)
        {
            // Relies on a mapping between the two ReportGraph types being registered for the Map
            // extension; a null argument is passed straight through to it.
            return serviceModel.Map<model.ReportGraph, DataModel.ReportGraph>();
        }


        /// <summary>
        /// Convert ReportGraph from the domain model to the corresponding Client API model.
        /// </summary>
        public model.ReportGraph ToApiModel(DataModel.ReportGraph model)
        {
            // Same reliance on a registered mapping, in the other direction.
            return model.Map<DataModel.ReportGraph, model.ReportGraph>();
        }
    }
}
