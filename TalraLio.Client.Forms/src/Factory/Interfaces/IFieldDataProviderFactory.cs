using System;
using TalraLio.Client.Forms.DataProviders.Interfaces;

namespace TalraLio.Client.Forms.Factory.Interfaces
{
    /// <summary>
    /// Interface to provides a <c>Factory</c> that provides a <c>IFieldDataProvider</c> for a <c>FormField</c>.
    /// </summary>
    public interface IFieldDataProviderFactory
    {
        /// <summary>
        /// Creates an <c>IDataProvider</c> for a <c>FormField</c> with a specified <c>SourceId</c>.
        /// </summary>
        /// <param name="sourceGuid">The <c>SourceId</c> to create the <c>IDataProvider</c> for.</param>
        /// <returns>The <c>IDataProvider</c> for the <c>FormField</c></returns>
        IFieldDataProvider CreateFieldDataProvider(Guid sourceGuid);
    }
}
