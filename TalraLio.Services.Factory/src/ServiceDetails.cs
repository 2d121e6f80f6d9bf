/*
 * Base description of a service endpoint: its service type, endpoint name, relative address and
 * whether identity configuration applies, plus a binding factory wrapper that subclasses may use.
 * Subclasses supply CreateBinding and the endpoint identity type. The generic layer fixes the
 * service type to T, looks up connection pool settings by that type, and defaults the identity to
 * a DNS identity.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Principal;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    public abstract class ServiceDetails
    {
        protected IBindingFactoryWrapper _bindingFactoryWrapper;

        /// <summary>
        /// Every construction path starts here, so the wrapper is first set to the shared instance.
        /// </summary>
        public ServiceDetails(string endpointName, Uri relativeAddress, Type serviceType, bool useIdentityConfiguration = true)
        {
            ServiceType = serviceType;
            EndpointName = endpointName;
            RelativeAddress = relativeAddress;
            UseIdentityConfiguration = useIdentityConfiguration;
            _bindingFactoryWrapper = BindingFactoryWrapper.Instance;
        }

        public ServiceDetails(string endpointName, 
            Uri relativeAddress, 
            Type serviceType, 
            IBindingFactoryWrapper bindingFactoryWrapper, 
            bool useIdentityConfiguration = true) :
            this(endpointName, relativeAddress, serviceType, useIdentityConfiguration)
        {
            // Runs after the chained constructor and replaces the shared wrapper with the supplied
            // one; passing null leaves the field null.
            _bindingFactoryWrapper = bindingFactoryWrapper;
        }

        public Type ServiceType { get; }

        /// <summary>
        /// Settable so that subclass constructors can turn identity configuration off after the
        /// base constructor has set it.
        /// </summary>
        public bool UseIdentityConfiguration { get; set; }

	    public Uri RelativeAddress { get; }

        public string EndpointName { get; }

        public abstract Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory);

	    public abstract Type GetIdentityType(AuthenticationType authType);
    }

    public abstract class ServiceDetails<T> : ServiceDetails
    {
        public ServiceDetails(string endpointName, Uri relativeAddress)
            : base(endpointName, relativeAddress, typeof(T), true)
        {
        }

        public ServiceDetails(string endpointName, 
            Uri relativeAddress,
            IBindingFactoryWrapper bindingFactoryWrapper) :
            base(endpointName, relativeAddress, typeof(T), bindingFactoryWrapper, true)
        {
        }

        public ServiceDetails(string endpointName, Uri relativeAddress, bool useIdentityConfiguration)
            : base(endpointName, relativeAddress, typeof(T), useIdentityConfiguration)
        {
        }

        public ServiceDetails(string endpointName, 
            Uri relativeAddress, 
            bool useIdentityConfiguration, 
            IBindingFactoryWrapper bindingFactoryWrapper)
            : base(endpointName, relativeAddress, typeof(T), bindingFactoryWrapper, useIdentityConfiguration)
        {
        }

        /// <summary>
        /// Settings are keyed by the closed type T, so each service interface gets its own pool
        /// settings.
        /// </summary>
        protected ConnectionPoolSettings GetConnectionPoolSettings(ISettingsProvider settingsProvider)
        {
            return settingsProvider.GetServiceSettings(typeof(T)).ConnectionPoolSettings;
        }

	    /// <summary>
	    /// Default identity for generic descriptions; subclasses override it per authentication
	    /// type.
	    /// </summary>
	    public override Type GetIdentityType(AuthenticationType authenticationType)
	    {
		    return typeof(DnsEndpointIdentity);
	    }
    }
}
