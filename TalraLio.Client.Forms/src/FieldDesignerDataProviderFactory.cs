/*
 * Creates a new field data provider for each call, each wrapping the one form-level designer data
 * provider and tagged with the requested source id.
 */
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Forms.Factory.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using System;

namespace TalraLio.Client.Forms
{
    public class FieldDesignerDataProviderFactory : IFieldDesignerDataProviderFactory
    {
        private readonly IFormDesignerDataProvider _formDataProvider;

        public FieldDesignerDataProviderFactory(IFormDesignerDataProvider formDataProvider)
        {
            _formDataProvider = formDataProvider;
        }

        public IFieldDataProvider CreateDesignerFieldDataProvider(Guid sourceGuid)
        {
            // Because each call returns a new provider, no two fields share a SourceId setting;
            // free-text controls arrive here with Guid.Empty.
            return new FieldDesignerDataProvider(_formDataProvider) { SourceId = sourceGuid };
        }
    }
}
