/*
 * Abstract base for endpoint-behaviour factories. It reads the PerformRevocationCheck app setting
 * once, at construction, into a flag that derived classes can consult. Subclasses implement
 * Create<T>, which returns a delegate that produces the behaviour list for a contract.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;

namespace TalraLio.Services.Common.Configuration.Factories
{
    [ExcludeFromCodeCoverage]
    public abstract class BehavioursFactoryBase : IBehavioursFactory
    {
        protected readonly bool _performCheck;
        public abstract Func<System.Collections.Generic.IList<IEndpointBehavior>> Create<T>() where T : class;

        protected BehavioursFactoryBase(IConfigEditor configEditor)
        {
            _performCheck = configEditor.GetAppSetting("PerformRevocationCheck", false);
        }
        
    }
}
