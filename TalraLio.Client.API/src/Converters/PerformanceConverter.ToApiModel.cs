using System;
using model = TalraLio.Client.API.Model;
using dataModel = TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Converters
{
    public partial class PerformanceConverter
    {
        /// <summary>The recorded times and work done; a null record is a caller error, as in ToDataModel.</summary>
        public model.Performance ToApiModel(dataModel.Performance model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return new model.Performance
                {
                    TaskStart = model.TaskStart,
                    TaskEnd = model.TaskEnd,
                    WorkDone = model.WorkDone
                };
        }
    }
}
