using System;
using model = TalraLio.Client.API.Model;
using dataModel = TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Converters
{
    /// <summary>
    /// Converter for Performance to/from the api model
    /// </summary>
    public partial class PerformanceConverter :
        IModelConverter<dataModel.Performance, model.Performance>
    {
        /// <summary>
        /// Convert a Client API model to it's corresponding performance domain model
        /// </summary>
        public dataModel.Performance ToDataModel(model.Performance apiModel)
        {
            // Unlike the integration converter, a null model is treated as a caller error here.
            if (apiModel == null)
            {
                throw new ArgumentNullException();
            }

            // SourceTimezone is the machine's current UTC offset in minutes at conversion time,
            // not the offset the times were recorded in; for example UTC+01:00 gives 60.
            return new dataModel.Performance
                {
                    TaskStart = apiModel.TaskStart,
                    TaskEnd = apiModel.TaskEnd,
                    WorkDone = apiModel.WorkDone,
                    SourceTimezone = Convert.ToInt32(DateTimeOffset.Now.Offset.TotalMinutes)
                };

        }
    }
}
