using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace TalraLio.WcfServices
{
    /// <summary>
    /// Finds the endpoint entry that a service contract is reached through; the configuration
    /// classes of TalraLio.Services.Common.Configuration fill in its address, binding and behaviours.
    /// </summary>
    public interface IServiceResolver2
    {
        /// <summary>
        /// The endpoint entry for contract <typeparamref name="T"/>, or null when it has none.
        /// </summary>
        ServiceEndpointEntry Resolve<T>() where T : class;
    }

    /// <summary>
    /// One contract's endpoint, as filled in by ServiceConfiguration and the address, binding and
    /// behaviours factories.
    /// </summary>
    public class ServiceEndpointEntry
    {
        public string Name { get; set; }

        public Uri RelativeAddress { get; set; }

        public string Url { get; set; }

        public EndpointAddress Address { get; set; }

        public Binding Binding { get; set; }

        public Func<Type, string, Binding> BindingProvider { get; set; }

        public Func<IList<IEndpointBehavior>> BehavioursProvider { get; set; }

        public Type ContractType { get; set; }
    }
}
