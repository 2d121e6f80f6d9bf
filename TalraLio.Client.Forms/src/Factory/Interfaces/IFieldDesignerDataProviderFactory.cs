/*
 * Contract for creating a designer field data provider from a source Guid.
 */
using System;
using TalraLio.Client.Forms.DataProviders.Interfaces;

namespace TalraLio.Client.Forms.Factory.Interfaces
{
    public interface IFieldDesignerDataProviderFactory
    {
        IFieldDataProvider CreateDesignerFieldDataProvider(Guid sourceGuid);
    }
}
