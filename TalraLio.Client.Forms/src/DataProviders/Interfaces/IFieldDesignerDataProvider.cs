using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Forms;

namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    /// <summary>
    /// Interface to add extension functionality to <see cref="IDataProvider"/> within the context of a <c> DesignerFormField</c>.
    /// </summary>
    public interface IFieldDesignerDataProvider : IFieldDataProvider, IDataProvider
    {
        /// <summary>
        /// Lets designer code push values to listeners as if they had been received from the data
        /// source.
        /// </summary>
        void InvokeDataReceived(List<DataValue> dataValues);
    }
}
