using System;

using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Forms;

namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    /// <summary>
    /// Interface to add extension functionality to <c>IDataProvider</c> within the context of a <c>FormField</c>.
    /// </summary>
    public interface IWorkDataProvider : IDataProvider
    {
        /// <summary>
        /// Callers wait for WorkDataAvailable after setting data.
        /// </summary>
        void SetWorkData(WorkData workData);

        /// <summary>
        /// Raised with the WorkData once it is available.
        /// </summary>
        event Action<WorkData> WorkDataAvailable;
    }
}
