namespace TalraLio.Client.Forms.Factory
{
    using Client.Forms.DataProviders;
    using Client.Forms.Interfaces;
    using DataProviders.Interfaces;
    using Interfaces;
    using System;

    /// <summary>
    /// Factory for creating FieldDataProviders.
    /// </summary>
    public class FieldDataProviderFactory : IFieldDataProviderFactory
    {
        private readonly IFormDataProvider _formDataProvider;
        private readonly IMultipleChoiceFieldViewModelManager _manager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="formDataProvider">The IFormDataProvider instance.</param>
        /// <param name="manager">Any user's multiple choice filters chosen by the user.</param>
        public FieldDataProviderFactory(IFormDataProvider formDataProvider, IMultipleChoiceFieldViewModelManager manager)
        {
            _formDataProvider = formDataProvider;
            // A null manager is not checked here and is passed straight on to every provider
            // built.
            _manager = manager;
        }

        /// <summary>
        /// Creates a FieldDataProvider.
        /// </summary>
        /// <param name="sourceGuid">GUID of the data source.</param>
        /// <returns>FieldDataProvider.</returns>
        public IFieldDataProvider CreateFieldDataProvider(Guid sourceGuid)
        {
            // SourceId is set after construction, so the provider must not rely on it inside its
            // constructor.
            return new FieldDataProvider(_formDataProvider, _manager)
            {
                SourceId = sourceGuid
            };
        }

    }
}
