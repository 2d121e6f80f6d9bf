/*
 * Wires client endpoints to their addresses, bindings and behaviours. Register<T> resolves the
 * endpoint for a contract and then asks the three injected factories for an address, a binding
 * delegate and a behaviours delegate. It skips endpoints that the serviceConfiguration section
 * flags to use the config file instead. That section is read into a name-to-flag map, either
 * explicitly through Initialise or lazily on the first registration that finds the map empty.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.Services.Common.Configuration.Factories;
using TalraLio.WcfComms.Common.Interfaces;
using TalraLio.WcfServices;

namespace TalraLio.Services.Common.Configuration
{
    public class ServiceConfiguration : IServiceConfiguration
    {
        private readonly IEndpointAddressFactory _endpointAddressFactory;
        private readonly IBindingFactory _bindingFactory;
        private readonly IBehavioursFactory _behavioursProvider;
        private readonly IServiceResolver2 _resolver;
        private readonly IConfigEditor _configEditor;

        /// <summary>
        /// Endpoint name to Service entry, where only UseConfigFile is read. It starts empty and is
        /// replaced by Initialise.
        /// </summary>
        private IDictionary<string, Service> _services;

        public ServiceConfiguration(IConfigEditor configEditor, IServiceResolver2 serviceResolver, IEndpointAddressFactory endpointAddressFactory, IBindingFactory bindingFactory, IBehavioursFactory behavioursProvider)
        {
            _resolver = serviceResolver;
            _endpointAddressFactory = endpointAddressFactory;
            _behavioursProvider = behavioursProvider;
            _bindingFactory = bindingFactory;
            _behavioursProvider = behavioursProvider;
            _configEditor = configEditor;
            _services = new Dictionary<string, Service>();
        }


        public void Register<T>() where T : class
        {
            // The resolver comes from the virtual GetResolver, so subclasses can supply a
            // different one for each contract.
            var endpoint = GetResolver<T>().Resolve<T>();
            if (endpoint == null)
            {
                throw new ApplicationException("Failed to resolve service endpoint for " + typeof(T).Name);
            }

            // If the configuration has no services element, the map stays empty and this check
            // calls Initialise again on every later registration.
            if (_services.Count == 0)
            {
                Initialise();
            }

            // An endpoint listed with UseConfig set is left untouched, so whatever the config file
            // gives it stands.
            if (_services.ContainsKey(endpoint.Name) && _services[endpoint.Name].UseConfigFile)
            {
                return;
            }

            // The address factory and the binding factory each throw if the endpoint already has
            // an address or a binding.
            endpoint.Address = _endpointAddressFactory.Create<T>();
            endpoint.BindingProvider = _bindingFactory.Create<T>();
            endpoint.BehavioursProvider = _behavioursProvider.Create<T>();
            endpoint.ContractType = typeof(T);
        }

        public void Initialise()
        {
            var section = _configEditor.GetSection("serviceConfiguration") as ServicesConfigurationSection;
            var servicesElement = section?.ServicesElement;
            if (servicesElement == null)
            {
                return;
            }

            // Replaces any earlier map rather than merging into it. Two services with the same
            // name make Dictionary.Add throw.
            _services = new Dictionary<string, Service>();
            foreach (ServiceElement s in servicesElement)
            {
                    _services.Add(s.Name, new Service { UseConfigFile = s.UseConfig });
            }
        }

        protected virtual IServiceResolver2 GetResolver<T>()
        {
            return _resolver;
        }
    }
}
