using System;
using TalraLio.Client.Common.Infrastructure.Forms;

namespace TalraLio.Client.Forms.DataProviders.Interfaces
{
    /// <summary>
    /// Interface to add extension functionality to <see cref="IDataProvider"/> within the context of a <c>FormField</c>.
    /// </summary>
    public interface IFieldDataProvider : IDataProvider
    {
        /// <summary>
        /// Identifies the data source this provider loads values from.
        /// </summary>
        Guid SourceId { get; set; }

        /// <summary>
        /// Switches the provider to dynamic values.
        /// </summary>
        bool UseDynamicValues { get; set; }
    }
}
